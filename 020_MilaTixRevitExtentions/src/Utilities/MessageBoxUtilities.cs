using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>
    /// Message boxes of the add-in, captioned with the component's name.
    /// </summary>
    public static class MessageBoxUtilities
    {
        private static string Caption => Ac.Mui.Localization.GetString("globalCaptionApplicationName", "MilaTix");

        /// <summary>
        /// Shows an already translated text. topMost keeps the box above the host's windows; translate looks the
        /// text up as a localization key first.
        /// </summary>
        public static DialogResult ShowMessage1(string text, MessageBoxIcon icon, bool topMost = false, bool translate = false)
        {
            return Show(translate ? Ac.Mui.Localization.GetString(text) : text, Caption, MessageBoxButtons.OK, icon, topMost);
        }

        /// <summary>Shows the text of a localization key.</summary>
        public static DialogResult ShowMessage(string key, MessageBoxIcon icon)
        {
            return ShowMessage1(key, icon, false, true);
        }

        public static DialogResult ShowText(string text, MessageBoxIcon icon)
        {
            return ShowMessage1(text, icon);
        }

        public static DialogResult ShowMessageWithTitle(string text, string title, MessageBoxIcon icon)
        {
            return Show(text, string.IsNullOrEmpty(title) ? Caption : title, MessageBoxButtons.OK, icon, false);
        }

        public static DialogResult ShowMessageYesNo(string text, MessageBoxIcon icon, bool topMost = false)
        {
            return Show(text, Caption, MessageBoxButtons.YesNo, icon, topMost);
        }

        private static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            if (!topMost)
                return MessageBox.Show(text, caption, buttons, icon);
            using (Form owner = new Form { TopMost = true, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, Size = new System.Drawing.Size(1, 1), Opacity = 0 })
            {
                return MessageBox.Show(owner, text, caption, buttons, icon);
            }
        }
    }
}
