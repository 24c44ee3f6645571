using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementUtils
{
    public static class DocumentRefreshUtils
    {
        /// <summary>Regenerates the document; a failure is ignored.</summary>
        public static void RegenerateDocument(Document document)
        {
            try { document?.Regenerate(); }
            catch (System.Exception) { }
        }

        /// <summary>Regenerates the active document.</summary>
        public static void RegenerateDocument(UIApplication uiApp) => RegenerateDocument(uiApp?.ActiveUIDocument?.Document);

        /// <summary>Regenerates the document (the views refresh when the host next draws).</summary>
        public static void RegenerateWithRefreshActiveView(Document document) => document.Regenerate();

        public static void RegenerateWithRefreshActiveView(UIDocument uiDocument)
        {
            uiDocument.Document.Regenerate();
            uiDocument.RefreshActiveView();
        }
    }
}
