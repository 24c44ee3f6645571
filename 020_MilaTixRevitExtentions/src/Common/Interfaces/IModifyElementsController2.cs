using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.Common.Interfaces
{
    /// <summary>A "Modify elements" browser's controller that sets itself up on the browser (its grid menu commands).</summary>
    public interface IModifyElementsController2
    {
        void InitController(ref ElementBrowserModify2 elementBrowser);
    }
}
