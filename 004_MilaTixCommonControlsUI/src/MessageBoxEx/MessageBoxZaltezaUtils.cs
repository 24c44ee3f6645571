using System.Windows;

namespace MilaTix.CommonControls.UI.MessageBoxEx
{
    public static class MessageBoxZaltezaUtils
    {
        /// <summary>
        /// Asks whether the existing file of that name may be overwritten.
        /// </summary>
        public static bool PickIfToAllowToOverwriteFile(string name)
        {
            var text = string.Format(Ac.Mui.Localization.GetString("FileExistsOverwrite", "\"{0}\" already exists. Overwrite it?"), name);
            return MessageBox.Show(text, "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
