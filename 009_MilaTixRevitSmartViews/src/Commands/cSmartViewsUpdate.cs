/*
 * Revit command that updates the views of the selection. Execute builds a Core from the
 * application and this command, runs its Start and returns Core's Result. Start passes on the
 * Result of a new SmartViewsUpdate.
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
    public class cSmartViewsUpdate : IExternalCommand, ICommandStart
    {
        /// <summary>
        /// Updates the views of the selected elements by the configuration they were made with.
        /// </summary>
        public Result Start(UIApplication uiApp)
        {
            // This is the no-argument form; the stack update command passes true instead.
            return new SmartViewsUpdate().Start(uiApp);
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
