using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>A controller that fills the element browser itself (in place of the browser's own Init); false: nothing to show.</summary>
    public interface IElementBrowserDataProceeder
    {
        bool InitElementBrowserData(Form owner, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, ref ElementBrowser elementBrowser);
    }

    /// <summary>A controller that finishes the grouping dialog's browser once its data is shown.</summary>
    public interface IFormModifyElementsGroupingByParametersController
    {
        void InitController(ref ElementBrowser elementBrowser);
    }
}
