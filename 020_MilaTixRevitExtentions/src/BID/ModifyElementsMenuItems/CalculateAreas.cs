using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.BID.ModifyElementsMenuItems
{
    /// <summary>The bid data grid's area calculation: the Modify elements dialog's one.</summary>
    public class CalculateAreas : Common.Controls.Modify2MenuCommands.CalculateAreas
    {
        public CalculateAreas(UIApplication uiApp) : base(uiApp)
        {
        }
    }
}
