/*
 * Drives three small settings dialogs end to end. Each test sets values in named controls from a
 * DialogCloser callback and clicks OK. It then checks what the dialog left behind: a configuration
 * object, an xml file in the settings folder, or a return value. Controls are found by designer
 * name, so renaming one breaks these tests.
 */
using System.IO;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Config;
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Forms;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, Common/Controls: the small settings dialogs (swing direction, room data, value entry).</summary>
    [Collection("020 settings folder")]
    public class ExtentionsControlsFormsTests
    {
        /// <summary>
        /// Searches all nested controls and takes the first match; a missing name throws an index
        /// error.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        [Fact]
        public void SwingDirectionConfig_OK_WritesTheChoiceIntoTheConfiguration()
        {
            _ = TestSettingsFolder.Root;
            // MarkRight is set so the test can show that OK leaves fields the user did not touch
            // as they were.
            var config = new SDConfig { CategoryName = "Doors", ParameterName = "Swing", MarkLeft = "L", MarkRight = "R" };
            // The config is passed by ref, and the form's changes are read from it after the
            // dialog closes.
            using (var form = new FormSDConfig(ref config, true, 0, false) { SetFormLocationByMouse = true })
            using (DialogCloser.Start(f =>
            {
                if (!(f is FormSDConfig sd)) return false;
                Assert.Equal("Doors", Find<Label>(sd, "LabelSelectedCategory").Text);
                Find<RadioButton>(sd, "RadioButtonSwingDirectionInversed").Checked = true;
                Find<TextBox>(sd, "TextBoxMarkLeft").Text = "Left";
                Find<Button>(sd, "buttonOK").PerformClick();
                return true;
            }))
            {
                Assert.Equal(DialogResult.OK, form.ShowDialog());
            }
            Assert.True(config.InversedSwingDirection);
            Assert.Equal("Left", config.MarkLeft);
            Assert.Equal("R", config.MarkRight);
        }

        [Fact]
        public void RoomDataCompact_OK_SavesTheTickedValues_AndTheyAreTickedAgain()
        {
            var dir = TestSettingsFolder.Root;
            // The room data forms are internal to the add-in: made as its own callers make them.
            var compact = typeof(RoomsData).Assembly.GetType("MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms.FormConfigRoomDataCompact");
            // A null first argument opens the form with no saved data.
            using (var form = (Form)System.Activator.CreateInstance(compact, new object[] { null, "Room data" }))
            using (DialogCloser.Start(f =>
            {
                if (f.GetType() != compact) return false;
                var c = f;
                Find<CheckBox>(c, "RoomNumber").Checked = true;
                Find<CheckBox>(c, "AreaNetto").Checked = false;
                // The cbGmRoomLevel box is stored as the grouping field RoomLevel.
                Find<CheckBox>(c, "cbGmRoomLevel").Checked = true;
                Find<Button>(c, "buttonOK").PerformClick();
                return true;
            }))
            {
                form.ShowDialog();
                // OK writes _RoomDataCompact.xml, which is read back here as RoomsData.
                var saved = (RoomsData)MilaTix.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(RoomsData), "_RoomDataCompact.xml");
                Assert.Contains(saved.Rooms, r => r.Key == "RoomNumber" && r.Checked);
                Assert.Contains(saved.Rooms, r => r.Key == "AreaNetto" && !r.Checked);
                Assert.Contains(saved.GroupingFields, g => g.Key == "RoomLevel" && g.Checked);
                // Grouping None is saved as unticked once RoomLevel is ticked.
                Assert.Contains(saved.GroupingFields, g => g.Key == "None" && !g.Checked);
                // A new form given the saved data must tick the same boxes again.
                using (var again = (Form)System.Activator.CreateInstance(compact, new object[] { saved, "Room data" }))
                {
                    Assert.True(Find<CheckBox>(again, "RoomNumber").Checked);
                    Assert.False(Find<CheckBox>(again, "AreaNetto").Checked);
                    Assert.True(Find<CheckBox>(again, "cbGmRoomLevel").Checked);
                }
            }
        }

        [Fact]
        public void ValueEntry_ANumberOutOfWordsIsRefused_AndANumberIsTaken()
        {
            DialogResult afterWords = DialogResult.None;
            using (var form = new FormGetValueComboBoxEPP("Value", typeof(double), "Width"))
            using (var closer = DialogCloser.Start(f =>
            {
                if (!(f is FormGetValueComboBoxEPP v)) return false;
                // Text that is no number makes OK refuse, and DialogResult stays non-OK; a number
                // is then accepted in the same open dialog.
                Find<TextBox>(v, "tbValue").Text = "wide";
                Find<Button>(v, "buttonOK").PerformClick();
                afterWords = v.DialogResult;
                Find<TextBox>(v, "tbValue").Text = "2.5";
                Find<Button>(v, "buttonOK").PerformClick();
                return true;
            }))
            {
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.NotEqual(DialogResult.OK, afterWords);
                // ReturnValue is text and is parsed here with the current culture.
                Assert.Equal(2.5, double.Parse(form.ReturnValue, System.Globalization.CultureInfo.CurrentCulture));
            }
        }
    }
}
