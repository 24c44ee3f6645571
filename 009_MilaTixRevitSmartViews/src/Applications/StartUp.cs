/*
 * Revit add-in entry point: on startup it resets the culture to its original value and stops with
 * a failed result if the package and software check fails. Otherwise it takes the language from
 * the installed package and creates the menu. Shutdown does nothing.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.AppApi.Extensions;
using Ac.AppApi.Models;
using Ac.Mui;

namespace MilaTix.Revit.SmartViews.Applications
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnShutdown(UIControlledApplication application)
        {
           
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            if (!CheckCurrentPackageAndSoftware.Check())
                return Result.Failed;

            Localization.Language = CurrentPackage.InstalledPackage.Language;

           
            Menu.CreateMenu.Create(application);

            return Result.Succeeded;
        }
    }
}
