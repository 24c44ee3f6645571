using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementExtentions
{
    /// <summary>
    /// The host application and its active document, handed to the program's screens and tools.
    /// </summary>
    public class DocumentContainer
    {
        public UIApplication UiApp { get; }
        public UIDocument UiDoc => UiApp?.ActiveUIDocument;
        public Document Doc => UiDoc?.Document;

        public DocumentContainer(UIApplication uiApp, bool arg1, bool arg2)
        {
            UiApp = uiApp;
        }
    }
}
