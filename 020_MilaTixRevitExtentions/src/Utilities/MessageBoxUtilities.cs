using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class MessageBoxUtilities
    {
        /// <summary>
        /// Shows a message with the product's caption; topMost keeps it above the host window, withCancel adds a
        /// Cancel button.
        /// </summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool topMost, bool withCancel)
        {
            var buttons = withCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            if (!topMost)
            {
                return MessageBox.Show(message, Application.ProductName, buttons, icon);
            }
            using (var owner = new Form { TopMost = true })
            {
                return MessageBox.Show(owner, message, Application.ProductName, buttons, icon);
            }
        }
    }
}
