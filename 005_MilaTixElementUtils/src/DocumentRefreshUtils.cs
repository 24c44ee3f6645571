using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementUtils
{
    /// <summary>Regenerating a model after changes and redrawing its active view.</summary>
    public static class DocumentRefreshUtils
    {
        public static void RegenerateDocument(Document document) => document.Regenerate();

        public static void RegenerateWithRefreshActiveView(UIDocument uiDocument)
        {
            uiDocument.Document.Regenerate();
            uiDocument.RefreshActiveView();
        }
    }
}
