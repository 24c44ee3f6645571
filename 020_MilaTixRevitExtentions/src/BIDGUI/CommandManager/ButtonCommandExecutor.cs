/*
 * Binds WinForms Button controls to commands. When a button is added to a command's UI instances,
 * its Click is routed to that command's Execute through the base class's instance table. Enable
 * and SetVisible set the button's Enabled and Visible. Objects that are not a Button are ignored
 * by every override.
 */
using System.Windows.Forms;
using System;

namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    public class ButtonCommandExecutor : CommandExecutor
    {
        public string executorName = "System.Windows.Forms.Button";
        public ButtonCommandExecutor()
        {
            // Fills the base field with the type name. The manager's lookup key comes from the
            // name passed to AddExecutor, not from this field.
            base.executorName = executorName;
        }

        public override void InstanceAdded(object item, Command cmd)
        {
            Button button = item as Button;
            if (button != null)
            {
                button.Click += new EventHandler(button_Click);
                base.InstanceAdded(item, cmd);
            }
        }

        public override void Enable(object item, bool bEnable)
        {
            Button button = item as Button;
            if (button != null)
            {
                button.Enabled = bEnable;
            }
        }

        public override void SetVisible(object item, bool visible)
        {
            Button button = item as Button;
            if (button != null)
            {
                button.Visible = visible;
            }
        }
        private void button_Click(object sender, EventArgs e)
        {
            // The sender is the clicked button itself, which is the key InstanceAdded stored for
            // the command.
            GetCommandForInstance(sender).Execute(sender, e);
        }
    }
}
