using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.SmartViews.Mark;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSmartViewsConfiguration : IExternalCommand, ICommandStart
    {
        /// <summary>
        /// Opens the view configurations window; the command has succeeded when the window was shown and closed
        /// with OK, is cancelled when closed otherwise, and has failed when it could not open.
        /// </summary>
        public Result Start(UIApplication uiApp)
        {
            bool? shown = SmartViewsSetupView.ShowForm(uiApp, Properties.Resources.SmartViewsWindowCaption);
            if (shown == null) return Result.Failed;
            return shown.Value ? Result.Succeeded : Result.Cancelled;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
