/*
 * Revit command that creates one set of views for stacked elements. Execute wraps it in a Core,
 * runs its Start and returns Core's Result. Start returns the Result of SmartViewsGenerate.
 */
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.SmartViews.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSmartViewsForStackElements : IExternalCommand, ICommandStart
    {
        /// <summary>
        /// Creates one set of views for several (stacked) elements by the chosen view configuration.
        /// </summary>
        public Result Start(UIApplication uiApp)
        {
            // Passing true is the only difference from the cSmartViews command, which builds
            // SmartViewsGenerate with no argument.
            return new SmartViewsGenerate(true).Start(uiApp);
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
