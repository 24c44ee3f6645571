using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MilaTix.Common.UI;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// The saved placement that ConfigurabelFormSettingsAutomatic and ConfigurabelWindowSettingsAutomatic
    /// keep. (Those two classes themselves hold WPF members, which Mono can't load, so the test goes
    /// through the settings they use.)
    /// </summary>
    public class WindowPlacementTests
    {
        [Fact]
        public void SavedPlacement_IsReadBack_AndPutsAFormWhereItWas()
        {
            var file = Path.Combine(Path.GetTempPath(), "milatix-placement-" + Path.GetRandomFileName() + ".xml");
            new ConfigurableWindowSettings { WindowLocation = new System.Windows.Point(150, 160), WindowSize = new System.Windows.Size(420, 310) }.Pesisit(file);

            var saved = ConfigurableWindowSettings.Get(file);
            using (var form = new Form { StartPosition = FormStartPosition.CenterScreen, Size = new Size(200, 200) })
            {
                saved.ApplySettingsWinApiRestore(form);
                form.Show();
                Assert.Equal(new Point(150, 160), form.Location);
                Assert.Equal(new Size(420, 310), form.Size);
                form.Close();
            }
            File.Delete(file);
            Assert.Null(ConfigurableWindowSettings.Get(file));
        }
    }
}
