/*
 * Revit command that opens the tagging configurations window. Execute builds a Core from the
 * application and this command, runs its Start and returns the Result Core then holds. Start
 * returns Succeeded once Show returns, whatever the user did in the window.
 */
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.SmartTags;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    /// <summary>
    /// Revit opens no transaction for this command, so any model change needs one that the code
    /// starts itself.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSmartTaggingConfiguration : IExternalCommand, ICommandStart
    {
        /// <summary>
        /// Opens the tagging configurations window, with no apply action (the configurations are only edited).
        /// </summary>
        public Result Start(UIApplication uiApp)
        {
            ConfigWindows.ShowTagsConfiguration.Show(uiApp, null, false);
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
