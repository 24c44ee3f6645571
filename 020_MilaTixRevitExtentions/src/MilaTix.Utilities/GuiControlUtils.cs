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

        /// <summary>The index of the last separator among the items, or -1.</summary>
        public static int GetLastMenuSeparatorIndex(ToolStripItemCollection items)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
