/*
 * Restores a Windows Forms form's saved size and position from a settings file and writes them
 * back when the form closes. The constructor hooks Closing first, then loads settings by file
 * name. Stored settings are applied only when their location lies inside the virtual screen. With
 * none stored, the form gets the default offsets kept on ConfigurabelWindowSettingsAutomatic.
 * Because Closing is hooked before the early return, placement is still saved when the stored one
 * was rejected.
 */
using System.Windows;
using System.Windows.Forms;

namespace MilaTix.Common.UI
{
    public class ConfigurabelFormSettingsAutomatic : ConfigurableWindowSettings
    {
        private readonly Form _form;
        private readonly string _fileName;

        /// <summary>
        /// The caller keeps no reference to the new instance; the Closing subscription holds it
        /// until the form closes.
        /// </summary>
        public static void BindFormSettingsToFile(Form form, string fileName)
        {
            new ConfigurabelFormSettingsAutomatic(form, fileName);
        }

        public ConfigurabelFormSettingsAutomatic(Form form, string fileName)
        {
            if (form is not null)
            {
                _fileName = fileName;
                _form = form;
                _form.Closing += form_Closing;

                ConfigurableWindowSettings cws = ConfigurableWindowSettings.Get(_fileName);
                if (cws is not null)
                {
                    double vsl = SystemParameters.VirtualScreenLeft;
                    double vst = SystemParameters.VirtualScreenTop;
                    double vsx = vsl + SystemParameters.VirtualScreenWidth;
                    double vsy = vst + SystemParameters.VirtualScreenHeight;

                    // A saved position outside the virtual screen is ignored, and the form keeps
                    // its own placement. Monitors left of or above the primary have negative
                    // coordinates and are accepted.
                    if (cws.WindowLocation.X > vsx ||
                        cws.WindowLocation.Y > vsy ||
                        cws.WindowLocation.X < vsl || cws.WindowLocation.Y < vst)
                    {
                        return;
                    }
                }
                else
                {
                    // A form starting left of the primary screen moves onto the leftmost monitor:
                    // virtual width 3840 and primary width 1920 give x = 1920, so Left = -1920 +
                    // 360 = -1560.
                    if (form.Left < 0)
                    {
                        double x = SystemParameters.VirtualScreenWidth - SystemParameters.PrimaryScreenWidth;
                        form.Left = -(int)x + ConfigurabelWindowSettingsAutomatic.DefaultWindowDistanceFromLeft;
                    }
                    form.Top = ConfigurabelWindowSettingsAutomatic.DefaultWindowDistanceFromTop;
                }

                cws?.ApplySettingsWinApiRestore(form);
            }
        }

        public void form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any failure while saving is swallowed and Cancel is left untouched, so closing goes
            // on.
            try
            {
                if (_form is not null)
                {
                    var cws = new ConfigurableWindowSettings();

                    cws.WindowSize = new Size(_form.Size.Width, _form.Size.Height);
                    cws.WindowLocation = new Point(_form.Location.X, _form.Location.Y);
                    cws.Pesisit(_fileName);

                    _form.Closing -= form_Closing;
                }
            }
            catch { }
        }
    }
}
