using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml.Serialization;
using MilaTix.Common.UI.WindowRestore;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Window = System.Windows.Window;

namespace MilaTix.Common.UI
{
    /// <summary>
    /// A window's saved size and position, kept as an XML file in the tool's application-data folder
    /// (a rooted file name is used as it is).
    /// </summary>
    public class ConfigurableWindowSettings
    {
        public Size WindowSize { get; set; }
        public Point WindowLocation { get; set; }

        private static string FilePath(string fileName) => AppDomainUtils.ApplicationData.GetFileName(fileName, false);

        /// <summary>The settings saved in the file, or null when there is none or it can't be read.</summary>
        public static ConfigurableWindowSettings Get(string fileName)
        {
            try
            {
                var path = FilePath(fileName);
                if (!File.Exists(path)) return null;
                using (var stream = File.OpenRead(path))
                    return (ConfigurableWindowSettings)new XmlSerializer(typeof(ConfigurableWindowSettings)).Deserialize(stream);
            }
            catch
            {
                return null;
            }
        }

        public void Pesisit(string fileName)
        {
            var path = FilePath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(ConfigurableWindowSettings)).Serialize(stream, this);
        }

        /// <summary>Puts the form at the saved position and size through the Windows placement API.</summary>
        public void ApplySettingsWinApiRestore(Form form)
        {
            var place = new Rectangle((int)WindowLocation.X, (int)WindowLocation.Y, (int)WindowSize.Width, (int)WindowSize.Height);
            form.StartPosition = FormStartPosition.Manual;
            try
            {
                WindowRelocate.Relocate(form.Handle, place);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                // No Windows placement API on this system: the form is placed through its own bounds.
                form.Bounds = place;
            }
        }

        /// <summary>
        /// Puts the window at the saved position; the saved size is applied when includeWidthAndHeight,
        /// the saved width alone when includeWidth (the window keeps its own height).
        /// </summary>
        public void ApplySettingsWinApiRestore(Window window, bool includeWidthAndHeight, bool includeWidth)
        {
            var ownHeight = double.IsNaN(window.Height) ? window.ActualHeight : window.Height;
            // A zero size makes the relocation keep the window's current size.
            var width = includeWidthAndHeight || includeWidth ? WindowSize.Width : 0;
            var height = includeWidthAndHeight ? WindowSize.Height : includeWidth ? ownHeight : 0;
            try
            {
                var handle = new WindowInteropHelper(window).EnsureHandle();
                WindowRelocate.Relocate(handle, new Rectangle((int)WindowLocation.X, (int)WindowLocation.Y, (int)width, (int)height));
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                window.Left = WindowLocation.X;
                window.Top = WindowLocation.Y;
                if (width > 0 && height > 0)
                {
                    window.Width = width;
                    window.Height = height;
                }
            }
        }
    }
}
