/*
 * Opens the window for placing views on a sheet and choosing a configuration. Execute goes through
 * Core, so the window opens only after the license check and session setup.
 */
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.SmartViews.SheetConfiguration.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cPlaceSheet : IExternalCommand, ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            // The window receives the UIApplication and works against the active document.
            var placeOnSheet = new PlaceOnSheetAndConfigSelection();
            placeOnSheet.ShowWindow(uiApp);
            return Result.Succeeded;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
