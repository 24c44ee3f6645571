using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementExtentions
{
    /// <summary>
    /// The application, UI document and document a tool works on: the active one, or a linked one.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp, bool isLinked, bool isActive)
        {
            UiApp = uiApp;
            IsLinked = isLinked;
            IsActive = isActive;
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc?.Document;
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc { get; }
        public Document Doc { get; }
        public bool IsLinked { get; }
        public bool IsActive { get; }
    }
}
