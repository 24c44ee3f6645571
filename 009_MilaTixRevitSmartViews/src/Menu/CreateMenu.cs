/*
 * Registers one ribbon tab holding four panels, created left to right in code order. Every button
 * comes from AddButton, which takes a command type. The type supplies the button's internal name,
 * the keys of its label and tooltip, and the class that runs from this assembly when the button is
 * clicked. Image loading may fail without stopping the menu from being built.
 */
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
        /// <summary>
        /// Panel titles come from Localization.GetString with an English fallback. Button texts are
        /// looked up by the command class name alone.
        /// </summary>
        public static void Create(UIControlledApplication application)
        {
            string tabName = Properties.Resources.SmartViewsWindowCaption;
            application.CreateRibbonTab(tabName);

            RibbonPanel createModify = application.CreateRibbonPanel(tabName, Localization.GetString("DockGroupCreateModify", "Create/Modify"));
            AddButton(createModify, typeof(cSmartViews), Properties.Resources.SmartViews16, Properties.Resources.cSmartViews32);
            AddButton(createModify, typeof(cSmartViewsUpdate), Properties.Resources.cSmartViewsUpdate32, Properties.Resources.cSmartViewsUpdate32);
            AddButton(createModify, typeof(cDeleteViews), Properties.Resources.cDeleteViews16, Properties.Resources.cDeleteViews16);
            AddButton(createModify, typeof(cSmartDimension), Properties.Resources.cSmartDimension32, Properties.Resources.cSmartDimension32);

            RibbonPanel stackViews = application.CreateRibbonPanel(tabName, Localization.GetString("DockGroupCreateModifyStackViews", "Create/Modify Multiple Elements"));
            AddButton(stackViews, typeof(cSmartViewsForStackElements), Properties.Resources.cSmartViewsForStackElementsOld16, Properties.Resources.cSmartViewsForStackElements32);
            AddButton(stackViews, typeof(cSmartViewsUpdateForStackElements), Properties.Resources.cSmartViewsUpdateForStackElements16, Properties.Resources.cSmartViewsUpdateForStackElements32);
            AddButton(stackViews, typeof(cSmartDimension), Properties.Resources.cSmartDimension32, Properties.Resources.cSmartDimension32);

            RibbonPanel sheets = application.CreateRibbonPanel(tabName, Localization.GetString("PlaceViewsOnTheSheets", "Place views on the sheets"));
            AddButton(sheets, typeof(cPlaceSheet), Properties.Resources.cPlaceSheet32, Properties.Resources.cPlaceSheet32);
            AddButton(sheets, typeof(cSheetConfiguration), Properties.Resources.cSheetConfiguration16, Properties.Resources.cSheetConfiguration16);

            RibbonPanel configuration = application.CreateRibbonPanel(tabName, Localization.GetString("DockGroupConfiguration", "Configurations"));
            AddButton(configuration, typeof(cSmartViewsConfiguration), Properties.Resources.cSmartViewsConfiguration16, Properties.Resources.cSmartViewsConfiguration16);
            AddButton(configuration, typeof(cSmartDimensionsConfiguration), Properties.Resources.cSmartDimensionsConfiguration16, Properties.Resources.cSmartDimensionsConfiguration16);
            AddButton(configuration, typeof(cSmartTaggingConfiguration), Properties.Resources.cSmartTaggingConfiguration16, Properties.Resources.cSmartTaggingConfiguration16);
            AddButton(configuration, typeof(cConfigurePaths), Properties.Resources.cConfigurePaths16, Properties.Resources.cConfigurePaths16);
            AddButton(configuration, typeof(cDimensioningRuleConfigurePaths), Properties.Resources.cDimensioningRuleConfigurePaths16, Properties.Resources.cDimensioningRuleConfigurePaths16);
            AddButton(configuration, typeof(cEHelp), Properties.Resources.cEHelp16, Properties.Resources.cEHelp16);
        }

        /// <summary>A push button that runs the command class from this assembly, named, texted and tipped by the class name.</summary>
        private static PushButton AddButton(RibbonPanel panel, Type command, Bitmap image, Bitmap largeImage)
        {
            // command.Name is the button's internal name and also the key of its label, and
            // command.Name + "Tooltip" is the tooltip key. For example, cPlaceSheet looks up
            // "cPlaceSheet" and "cPlaceSheetTooltip". The executing assembly's location and the
            // full class name tell Revit which command class to run.
            var data = new PushButtonData(command.Name, Localization.GetString(command.Name), Assembly.GetExecutingAssembly().Location, command.FullName)
            {
                ToolTip = Localization.GetString(command.Name + "Tooltip")
            };
            // The image code sits in a separate method because a missing assembly is reported when
            // that method is compiled at its first call. The exception is therefore raised at the
            // SetImages call, where this catch can take it, and the button is still added.
            try
            {
                SetImages(data, image, largeImage);
            }
            catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException)
            {
                // a host without WPF (the stand-in host under Mono) shows text-only buttons
            }
            // AddItem returns a RibbonItem; it is a PushButton here because the data is
            // PushButtonData.
            return (PushButton)panel.AddItem(data);
        }

        /// <summary>
        /// Converts both bitmaps with BitmapToImageSource. Image is the small icon and LargeImage
        /// is the one shown on large buttons.
        /// </summary>
        private static void SetImages(ButtonData data, Bitmap image, Bitmap largeImage)
        {
            data.Image = image.BitmapToImageSource();
            data.LargeImage = largeImage.BitmapToImageSource();
        }
    }
}
