using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class GlobalErrorHandler
    {
        /// <summary>True when the document has project information that can be changed; else, with showMessage, says so.</summary>
        public static bool IsProjectInformationAccesibile(Document document, bool showMessage)
        {
            var info = document?.ProjectInformation;
            bool ok = info != null && !document.IsReadOnly;
            if (!ok && showMessage)
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageProjectInformationNotAccessible", "Project information can not be changed."), System.Windows.Forms.MessageBoxIcon.Exclamation);
            return ok;
        }
    }
}
