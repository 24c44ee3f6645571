using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementExtentions
{
    /// <summary>The document a tool works on, with its UI document; the flags say whether the tool changes it.</summary>
    public class DocumentContainer
    {
        private readonly bool _readOnly;
        private readonly bool _useActiveDocument;

        public DocumentContainer(UIApplication uiApp, bool readOnly, bool useActiveDocument)
        {
            UiApp = uiApp;
            _readOnly = readOnly;
            _useActiveDocument = useActiveDocument;
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc => UiApp.ActiveUIDocument;
    }
}
