using System.Windows.Forms;

namespace MilaTix.Utilities
{
    public static class GuiControlUtils
    {
        /// <summary>The control of that name among a control's children (at any depth), or null.</summary>
        public static Control GetControlByName(Control parent, string name)
        {
            var found = parent.Controls.Find(name, true);
            return found.Length > 0 ? found[0] : null;
        }
    }
}
