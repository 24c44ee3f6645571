using System.IO;
using System.Windows;
using System.Xml.Serialization;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Common.UI
{
    /// <summary>
    /// A window's size and place, kept in a file of the tools' window settings folder, to open it where the user
    /// left it.
    /// </summary>
    public class ConfigurableWindowSettings
    {
        private const string WindowSettingsFolderKey = "PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles.Window";

        public Size WindowSize { get; set; }
        public Point WindowLocation { get; set; }

        private static string GetPath(string fileName)
        {
            var folder = ConfigAppDomain.GetValue(WindowSettingsFolderKey, ApplicationData.GetApplicationDataAndToolFolder("Tool Settings"));
            return Path.Combine(folder, fileName);
        }

        /// <summary>The kept settings; null when none are kept (or the file can't be read).</summary>
        public static ConfigurableWindowSettings Get(string fileName)
        {
            var path = GetPath(fileName);
            if (!File.Exists(path)) return null;
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return new XmlSerializer(typeof(ConfigurableWindowSettings)).Deserialize(stream) as ConfigurableWindowSettings;
                }
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }

        public void Pesisit(string fileName)
        {
            var path = GetPath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(ConfigurableWindowSettings)).Serialize(stream, this);
            }
        }

        /// <summary>Puts the window where it was; its size too when asked (its width alone when only that is).</summary>
        public void ApplySettingsWinApiRestore(Window window, bool includeWidthAndHeight, bool includeWidth)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = WindowLocation.X;
            window.Top = WindowLocation.Y;
            if (includeWidthAndHeight)
            {
                window.Width = WindowSize.Width;
                window.Height = WindowSize.Height;
            }
            else if (includeWidth)
            {
                window.Width = WindowSize.Width;
            }
        }
    }
}
