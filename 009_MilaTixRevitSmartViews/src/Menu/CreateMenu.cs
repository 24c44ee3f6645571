using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Ac.Mui;
using Autodesk.Revit.UI;
using MilaTix.Revit.SmartViews.Commands;
using MilaTix.Utilities;

namespace MilaTix.Revit.SmartViews.Menu
{
    /// <summary>
    /// Builds the add-in's ribbon tab: the commands in the groups of the docked menu (DocableAppLauncher), then
    /// the sheet commands; texts and tooltips come from the localization table of the language set at start-up.
    /// </summary>
    public static class CreateMenu
    {
        public static void Create(UIControlledApplication application)
        {
            string tabName = Properties.Resources.SmartViewsWindowCaption;
            application.CreateRibbonTab(tabName);

            RibbonPanel createModify = application.CreateRibbonPanel(tabName, Localization.GetString("DockGroupCreateModify", "Create/Modify"));

            RibbonPanel stackViews = application.CreateRibbonPanel(tabName, Localization.GetString("DockGroupCreateModifyStackViews", "Create/Modify Multiple Elements"));

            RibbonPanel sheets = application.CreateRibbonPanel(tabName, Localization.GetString("PlaceViewsOnTheSheets", "Place views on the sheets"));

            RibbonPanel configuration = application.CreateRibbonPanel(tabName, Localization.GetString("DockGroupConfiguration", "Configurations"));
            AddButton(configuration, typeof(cConfigurePaths), Properties.Resources.cConfigurePaths16, Properties.Resources.cConfigurePaths16);
            AddButton(configuration, typeof(cEHelp), Properties.Resources.cEHelp16, Properties.Resources.cEHelp16);
        }

        /// <summary>A push button that runs the command class from this assembly, named, texted and tipped by the class name.</summary>
        private static PushButton AddButton(RibbonPanel panel, Type command, Bitmap image, Bitmap largeImage)
        {
            var data = new PushButtonData(command.Name, Localization.GetString(command.Name), Assembly.GetExecutingAssembly().Location, command.FullName)
            {
                ToolTip = Localization.GetString(command.Name + "Tooltip")
            };
            try
            {
                SetImages(data, image, largeImage);
            }
            catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException)
            {
                // a host without WPF (the stand-in host under Mono) shows text-only buttons
            }
            return (PushButton)panel.AddItem(data);
        }

        private static void SetImages(ButtonData data, Bitmap image, Bitmap largeImage)
        {
            data.Image = image.BitmapToImageSource();
            data.LargeImage = largeImage.BitmapToImageSource();
        }
    }
}
