// Stand-in for the maker's GUI helpers (PelreLia.Gui): draws a form's texts with GDI (not GDI+) text rendering.
using System.Windows.Forms;

namespace PelreLia.Gui
{
    public static class GuiDisableCompatibleTextRendering
    {
        public static void Run(Control control)
        {
            switch (control)
            {
                case ButtonBase b: b.UseCompatibleTextRendering = false; break;
                case Label l: l.UseCompatibleTextRendering = false; break;
                case GroupBox g: g.UseCompatibleTextRendering = false; break;
            }
            foreach (Control child in control.Controls) Run(child);
        }
    }
}
