using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>
    /// The tools' message boxes (WinForms), with an OK button unless a question is asked.
    /// </summary>
    public static class MessageBoxUtilities
    {
        private const string Caption = "Revit";

        /// <summary>
        /// Shows a text; topMost keeps the box above other windows, localize takes the text as a key of
        /// the string table.
        /// </summary>
        public static void ShowMessage1(string text, MessageBoxIcon icon, bool topMost = false, bool localize = false)
        {
            if (localize) text = Ac.Mui.Localization.GetString(text);
            Show(text, Caption, MessageBoxButtons.OK, icon, topMost);
        }

        /// <summary>Shows the text of a string-table key.</summary>
        public static void ShowMessage(string key, MessageBoxIcon icon)
        {
            ShowMessage1(key, icon, false, true);
        }

        public static void ShowMessageWithTitle(string text, string title, MessageBoxIcon icon)
        {
            Show(text, title, MessageBoxButtons.OK, icon, false);
        }

        public static DialogResult ShowMessageYesNo(string text, MessageBoxIcon icon, bool topMost = false)
        {
            return Show(text, Caption, MessageBoxButtons.YesNo, icon, topMost);
        }

        public static void ShowText(string text, MessageBoxIcon icon)
        {
            Show(text, Caption, MessageBoxButtons.OK, icon, false);
        }

        private static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            if (!topMost) return MessageBox.Show(text, caption, buttons, icon);
            using (var owner = new Form { TopMost = true })
                return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
