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
    }
}
