// Message boxes of the add-in: the text (or a localized key) with the component's display name as the title.
using System.Windows.Forms;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class MessageBoxUtilities
    {
        private static string Title => ConfigAppDomain.GetComponentDisplayName();

        /// <summary>Shows the localized text of a key.</summary>
        public static DialogResult ShowMessage(string key, MessageBoxIcon icon) =>
            MessageBox.Show(Ac.Mui.Localization.GetString(key), Title, MessageBoxButtons.OK, icon);

        /// <summary>Shows a text; with topMost the box stays above all windows.</summary>
        public static DialogResult ShowMessage1(string text, MessageBoxIcon icon, bool topMost = false, bool rightAlign = false) =>
            MessageBox.Show(text, Title, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1,
                (topMost ? MessageBoxOptions.DefaultDesktopOnly : 0) | (rightAlign ? MessageBoxOptions.RightAlign : 0));

        public static DialogResult ShowMessageWithTitle(string text, string title, MessageBoxIcon icon) =>
            MessageBox.Show(text, title, MessageBoxButtons.OK, icon);

        public static DialogResult ShowMessageYesNo(string text, MessageBoxIcon icon, bool topMost = false) =>
            MessageBox.Show(text, Title, MessageBoxButtons.YesNo, icon, MessageBoxDefaultButton.Button1,
                topMost ? MessageBoxOptions.DefaultDesktopOnly : 0);

        public static DialogResult ShowText(string text, MessageBoxIcon icon) =>
            MessageBox.Show(text, Title, MessageBoxButtons.OK, icon);
    }
}
