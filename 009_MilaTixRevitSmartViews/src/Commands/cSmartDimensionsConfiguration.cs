/*
 * Opens the smart dimensions configuration editor for the settings file whose path comes from
 * SmartViewsGenerate. An ActionExecutor can be injected through SetActionExecutor before Start
 * runs; Start then passes it on to the editor. Execute goes through Core for the license check and
 * session setup.
 */
using System.Diagnostics.CodeAnalysis;
using MilaTix.Common.Excecutors.Implementations;
using MilaTix.Licensing;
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
    public class cSmartDimensionsConfiguration : IExternalCommand, ICommandStart
    {
        /// <summary>
        /// Set only through SetActionExecutor and null until then; it is passed on unchanged.
        /// </summary>
        private ActionExecutor _actionExecutor;
        [SuppressMessage("ReSharper", "StringLiteralTypo")]

        public void SetActionExecutor(ActionExecutor actionExecutor)
        {
            _actionExecutor = actionExecutor;
        }
 
        public Result Start(UIApplication uiApp)
        {
           
                var openConfigurations =
                    new OpenConfigurations(SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits());
                openConfigurations.SetActionExecutor(_actionExecutor);
                // The command's result is whatever the configuration editor's own Start returns.
                return openConfigurations.Start(uiApp);
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
