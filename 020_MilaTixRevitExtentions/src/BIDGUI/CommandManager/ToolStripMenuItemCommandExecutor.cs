/*
 * Binds ToolStripMenuItem entries to commands. Adding an item hooks its Click to look up and
 * execute the command recorded for that item. Enabling or hiding an item also applies to every
 * nested menu item below it. Objects that are not menu items are ignored.
 */
using System;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    public class ToolStripMenuItemCommandExecutor : CommandExecutor
    {
        /// <summary>
        /// The manager's lookup key comes from the name passed to AddExecutor, not from this field.
        /// </summary>
        public string executorName = "System.Windows.Forms.ToolStripMenuItem";
        public ToolStripMenuItemCommandExecutor()
        {
            base.executorName = executorName;
        }

        public override void InstanceAdded(object item, Command cmd)
        {
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                // An item is recorded in the base table only if it is a ToolStripMenuItem, so
                // every item that gets this handler has a command to look up.
                menuItem.Click += new EventHandler(menuItem_Click);
                base.InstanceAdded(item, cmd);
            }
        }

        /// <summary>
        /// Enabled state cascades recursively to sub-items. Drop-down entries that are not
        /// ToolStripMenuItem instances are skipped.
        /// </summary>
        public override void Enable(object item, bool bEnable)
        {
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Enabled = bEnable;
                if(menuItem.DropDownItems != null && menuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem menuItemDdi in menuItem.DropDownItems)
                    {
                        // Children get the parent's state directly, whichever command they are
                        // bound to. Disabling a parent therefore also disables children bound to
                        // other commands.
                        Enable(menuItemDdi, bEnable);
                    }
                }
            }
        }

        /// <summary>
        /// Visibility cascades the same way as Enable, with the same handling of drop-down
        /// entries.
        /// </summary>
        public override void SetVisible(object item, bool visible)
        {
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Visible = visible;
                if (menuItem.DropDownItems != null && menuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem menuItemDdi in menuItem.DropDownItems)
                    {
                        // The recursion reaches every depth of the submenu tree; each level sets
                        // the flag before visiting its own children.
                        SetVisible(menuItemDdi, visible);
                    }
                }
            }
        }

        private void menuItem_Click(object sender, EventArgs e)
        {
            // The sender is the clicked item itself, the same key InstanceAdded stored.
            GetCommandForInstance(sender).Execute(sender, e);
        }
    }
}
