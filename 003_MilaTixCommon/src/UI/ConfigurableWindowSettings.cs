using System;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace MilaTix.Common.UI
{
    /// <summary>
    /// A window's saved place and size, kept as an XML file in the user's window settings folder.
    /// </summary>
    public class ConfigurableWindowSettings
    {
        public const string WindowSettingsFolderKey = "PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles.Window";

        public Size WindowSize { get; set; }
        public Point WindowLocation { get; set; }

        private static string PathOf(string fileName)
        {
            var folder = AppDomain.CurrentDomain.GetData(WindowSettingsFolderKey) as string;
            if (string.IsNullOrEmpty(folder))
                folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// The saved settings, or null when there are none (or they cannot be read).
        /// </summary>
        public static ConfigurableWindowSettings Get(string fileName)
        {
            try
            {
                var path = PathOf(fileName);
                if (!File.Exists(path)) return null;
                using (var r = new StreamReader(path))
                    return (ConfigurableWindowSettings)new XmlSerializer(typeof(ConfigurableWindowSettings)).Deserialize(r);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public void Pesisit(string fileName)
        {
            var path = PathOf(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var w = new StreamWriter(path))
                new XmlSerializer(typeof(ConfigurableWindowSettings)).Serialize(w, this);
        }

        /// <summary>
        /// Puts the window back where it was; its size too, or only its width.
        /// </summary>
        public void ApplySettingsWinApiRestore(Window window, bool includeWidthAndHeight, bool includeWidth)
        {
            window.Left = WindowLocation.X;
            window.Top = WindowLocation.Y;
            if (includeWidthAndHeight || includeWidth) window.Width = WindowSize.Width;
            if (includeWidthAndHeight) window.Height = WindowSize.Height;
        }
    }
}
