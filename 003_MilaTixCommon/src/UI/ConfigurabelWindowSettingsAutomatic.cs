/*
 * Restores a WPF window's saved placement from a settings file and saves it again on closing.
 * BindWindowSettingsToFile defers construction to SourceInitialized, so the window has its native
 * source before ApplySettingsWinApiRestore runs. Without stored settings, the window gets the
 * default offsets below. The caller's flags decide whether stored width and height are applied and
 * whether the window's current size is saved.
 */
using System.Windows;

namespace MilaTix.Common.UI
{
    public class ConfigurabelWindowSettingsAutomatic : ConfigurableWindowSettings
    {
        /// <summary>
        /// Public and mutable; the Windows Forms variant reads the same defaults.
        /// </summary>
        public static int DefaultWindowDistanceFromLeft = 360;
        public static int DefaultWindowDistanceFromTop = 200;

        private readonly Window _window;
        private readonly string _fileName;
        private bool _includeWidthAndHeight;
        private ConfigurableWindowSettings _existing;

        public static void BindWindowSettingsToFile(Window window, string fileName, bool includeWidthAndHeight = true, bool includeWidth = true)
        {
            window.SourceInitialized += (o, e) =>
            {
                new ConfigurabelWindowSettingsAutomatic(window,
                    fileName, includeWidthAndHeight, includeWidth);
            };
        }


        public ConfigurabelWindowSettingsAutomatic(Window window, string fileName, bool includeWidthAndHeight = true, bool includeWidth = true)
        {

            if (window is not null)
            {
                _includeWidthAndHeight = includeWidthAndHeight;
                _fileName = fileName;
                _window = window;
                ConfigurableWindowSettings exist = ConfigurableWindowSettings.Get(_fileName);
                if (exist is null)
                {
                    // A negative Left moves to the leftmost monitor plus the default offset:
                    // virtual width 3200 minus primary width 1920 gives -1280 + 360 = -920.
                    if (_window.Left < 0)
                    {
                        double x = SystemParameters.VirtualScreenWidth - SystemParameters.PrimaryScreenWidth;
                        _window.Left = -(int)x + DefaultWindowDistanceFromLeft;
                    }
                    _window.Top = DefaultWindowDistanceFromTop;
                }
                else if (!includeWidthAndHeight)
                {
                    _existing = exist;
                }
                exist?.ApplySettingsWinApiRestore(_window, includeWidthAndHeight, includeWidth);

                _window.Closing += form_Closing;
            }
        }

        public void form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_window is not null)
                {
                    var cws = new ConfigurableWindowSettings();

                    // When size is excluded, the stored size is read again and written back so the
                    // file keeps it; the current size is saved only when no settings are stored
                    // yet.
                    if (_includeWidthAndHeight)
                    {
                        cws.WindowSize = new Size(_window.Width, _window.Height);
                    }
                    else
                    {
                        ConfigurableWindowSettings existing = ConfigurableWindowSettings.Get(_fileName);

                        if (existing is not null)
                            cws.WindowSize = new Size(existing.WindowSize.Width, existing.WindowSize.Height);
                        else
                            cws.WindowSize = new Size(_window.Width, _window.Height);
                    }
                    // Location is always taken from the window, whatever the size flags say.
                    cws.WindowLocation = new Point(_window.Left, _window.Top);
                    cws.Pesisit(_fileName);

                    _window.Closing -= form_Closing;
                }
            }
            catch { }
        }
    }
}
