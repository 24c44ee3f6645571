/*
 * Opens the help page whose address is stored in the resources, then records the command in GA4.
 * It runs directly from Execute without going through Core, so no license check applies and the GA
 * setup is done here.
 */
using MilaTix.DataAnalytics.GoogleAnalytics;
using MilaTix.Revit.SmartViews.Properties;
using MilaTix.Revit.SmartViews.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Gui.Controls;
using Ac.Mui;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cEHelp : IExternalCommand
    {



        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetHelpUrl());
            // GA4 tracking is initialized here because Core.StartProtected, which normally does
            // it, never runs for this command.
            Core.Core.InitializeGA(commandData.Application);

            Ga4Helper.SendCommandEventToGa(Localization.GetString((nameof(cEHelp))), Result.Succeeded.ToString(), "None");
            Ga4Helper.SendEvents();

            return Result.Succeeded;
        }

        public static string GetHelpUrl()
        {
            return Resources.EHelpUrl;

        }
    }
}
