using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementExtentions
{
    /// <summary>The document a tool works on, with its UI document; the flags say whether the tool changes it.</summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp, bool readOnly, bool useActiveDocument)
        {
            UiApp = uiApp;
            ReadOnly = readOnly;
            UseActiveDocument = useActiveDocument;
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc => UiApp.ActiveUIDocument;
        public Document Doc => UiDoc?.Document;
        public bool ReadOnly { get; }
        public bool UseActiveDocument { get; }
    }
}
