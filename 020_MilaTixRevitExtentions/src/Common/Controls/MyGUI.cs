using System.Drawing;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public static class MyGUI
    {
        /// <summary>Places a form at the mouse pointer, kept inside the screen the pointer is on.</summary>
        public static void SetFormLocationByMouse(Form form)
        {
            var mouse = Control.MousePosition;
            var area = Screen.FromPoint(mouse).WorkingArea;
            int x = System.Math.Max(area.Left, System.Math.Min(mouse.X - form.Width / 2, area.Right - form.Width));
            int y = System.Math.Max(area.Top, System.Math.Min(mouse.Y - form.Height / 2, area.Bottom - form.Height));
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(x, y);
        }

        /// <summary>
        /// Whether the text box holds a number within min..max (empty counts as valid); a valid number is written back
        /// rounded to the digits given. With showError True a message says what is wrong.
        /// </summary>
        public static bool CheckNumber(ref TextBox textBox, double min, double max, Microsoft.VisualBasic.TriState showError, int digits)
        {
            string text = textBox.Text.Trim();
            if (text.Length == 0)
            {
                return true;
            }
            double value;
            if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out value)
                && !double.TryParse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                if (showError == Microsoft.VisualBasic.TriState.True)
                    MessageBox.Show(Ac.Mui.Localization.GetString("messageEnterValidValue", "Enter a valid value."), textBox.FindForm()?.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            if (value < min || value > max)
            {
                if (showError == Microsoft.VisualBasic.TriState.True)
                    MessageBox.Show(string.Format("{0} .. {1}", min, max), textBox.FindForm()?.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            textBox.Text = System.Math.Round(value, digits).ToString(System.Globalization.CultureInfo.CurrentCulture);
            return true;
        }
    }
}
