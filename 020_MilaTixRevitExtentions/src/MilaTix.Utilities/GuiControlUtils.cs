using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Utilities
{
    public static class GuiControlUtils
    {
        /// <summary>The menu item of that name among the items (and their submenus), or null.</summary>
        public static ToolStripMenuItem GetToolStripMenuItemByName(ToolStripItemCollection items, string name)
        {
            return items.Find(name, true).OfType<ToolStripMenuItem>().FirstOrDefault();
        }

        /// <summary>The control of that name among a control's children (at any depth), or null.</summary>
        public static Control GetControlByName(Control parent, string name)
        {
            var found = parent.Controls.Find(name, true);
            return found.Length > 0 ? found[0] : null;
        }
    
        public static void UnhideSeparators(ToolStripItemCollection items)
        {
            foreach (var separator in items.OfType<ToolStripSeparator>())
                separator.Visible = true;
        }

        /// <summary>
        /// Hides the separators that separate nothing: at the start or end of the shown items, or right after another
        /// shown separator. Items count as shown unless set hidden.
        /// </summary>
        public static void ClearOutMenuStripFromRedundantToolStripSeparators(ToolStripItemCollection items)
        {
            ToolStripItem previous = null;
            foreach (ToolStripItem item in items)
            {
                if (!item.Available && !(item is ToolStripSeparator)) continue;
                if (item is ToolStripSeparator && (previous == null || previous is ToolStripSeparator))
                {
                    item.Visible = false;
                    continue;
                }
                previous = item;
            }
            if (previous is ToolStripSeparator) previous.Visible = false;
        }

        public static void SetMenuItemVisible(this ToolStripItem item, bool visible)
        {
            if (item != null) item.Visible = visible;
        }

        public static void SetMenuItemVisible(ref ToolStripMenuItem item, bool visible)
        {
            if (item != null) item.Visible = visible;
        }

        public static void SetMenuItemEnabled(this ToolStripItem item, bool enabled)
        {
            if (item != null) item.Enabled = enabled;
        }

        /// <summary>The index of the first separator among the items, or -1.</summary>
        public static int GetFirstMenuSeparatorIndex(ToolStripItemCollection items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return -1;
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
