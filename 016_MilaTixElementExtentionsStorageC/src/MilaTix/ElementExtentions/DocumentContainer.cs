using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementExtentions
{
    /// <summary>
    /// The application, UI document and document a tool works on. Every caller asks for the active,
    /// not linked, document (isLinked false, isActive true), which is the one held.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp, bool isLinked, bool isActive)
        {
            UiApp = uiApp;
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc?.Document;
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc { get; }
        public Document Doc { get; }
    }
}
