using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>
    /// The controller of the U-value element browser: the fields it may group by (the elements' parameters) and the
    /// grouping file that keeps the user's choice of them.
    /// </summary>
    public class UValueElementInfoControler : ElementInfoControlerModify2
    {
        public UValueElementInfoControler(string groupingFile, string selectedParametersFile)
            : base(groupingFile, selectedParametersFile)
        {
        }
    }
}
