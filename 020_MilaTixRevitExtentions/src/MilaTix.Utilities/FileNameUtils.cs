using System.IO;
using System.Windows.Forms;

namespace MilaTix.Utilities
{
    public static class FileNameUtils
    {
        /// <summary>Whether a text is a usable file name; with showMessage, a refused name is explained.</summary>
        public static bool IsFileNameValid(this string fileName, bool showMessage)
        {
            bool valid = !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && fileName.Trim() != "." && fileName.Trim() != "..";
            if (!valid && showMessage && fileName != null)
                MessageBox.Show(Ac.Mui.Localization.GetString("messageNotAllowedConfigurationNames"), Ac.Mui.Localization.GetString("globalCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return valid;
        }
    }
}
