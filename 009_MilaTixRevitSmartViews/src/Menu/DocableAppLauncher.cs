/*
 * Builds the description of the add-in's docked menu: one DocableMenu holding three localized
 * groups of command entries. Each entry pairs a command class's full type name with a localized
 * label and tooltip, the file path of the running assembly, and icons from the project resources.
 * All items are created as local objects first and then attached to groups, which lets one item
 * sit in two groups. Nothing is kept between calls, so each call returns a newly built menu tree,
 * with groups and items stored in the order of the Add calls.
 */
using Ac.AppApi.Controllers.Interfaces;
using System.Reflection;
using System;
using Ac.AppApi.Models.Menu;
using Ac.Mui;

namespace MilaTix.Revit.SmartViews.Menu
{
    /// <summary>
    /// Deriving from MarshalByRefObject means a caller in another application domain works with
    /// this object through a proxy reference instead of receiving a copy.
    /// </summary>
    [Serializable()]
    public class DocableAppLauncher : MarshalByRefObject,IDocableMenuCreator
    {
        /// <summary>
        /// The class has no fields, so every instance behaves the same and the constructor has
        /// nothing to set up.
        /// </summary>
        public DocableAppLauncher() { }

        /// <summary>
        /// The uiApp argument is not read. The result depends only on the running assembly, the
        /// current localization language and the embedded resources.
        /// </summary>
        public DocableMenu CreateDocableAplicationMenus(Autodesk.Revit.UI.UIApplication uiApp)
        {
            // Location is the full path of the DLL that contains this class, and therefore of the
            // command classes named below. The same string is handed to every item.
            string assemblyLocationOfAddin = Assembly.GetExecutingAssembly().Location;

            // Root of the tree that is returned. Groups are appended to its MenuGroups list
            // further down.
            DocableMenu DocableMenu1 = new DocableMenu();

            // typeof(...).FullName yields the namespace-qualified class name at compile time, so a
            // renamed or moved command class cannot leave a stale string here. It is passed as
            // both the first and the fourth argument.
            DockableMenuItem DockableMenuItemmSmartViews = new DockableMenuItem(
                                                typeof(Commands.cSmartViews).FullName,
                                                Localization.GetString("cSmartViews"),
                                                assemblyLocationOfAddin,
                                                typeof(Commands.cSmartViews).FullName,
                                                Properties.Resources.SmartViews16);

            // Tooltip text comes from a separate resource key with a Tooltip suffix. The large
            // image is assigned after construction because the constructor receives only one
            // image.
            DockableMenuItemmSmartViews.LongDescription = Localization.GetString("cSmartViewsTooltip");
            DockableMenuItemmSmartViews.LargeImage = Properties.Resources.cSmartViews32;

            // Created here, but added only to the second group, not the first.
            DockableMenuItem DockableMenuItemmcSmartViewsForStackElements = new DockableMenuItem(
                                               typeof(Commands.cSmartViewsForStackElements).FullName,
                                               Localization.GetString("cSmartViewsForStackElements"),
                                               assemblyLocationOfAddin,
                                               typeof(Commands.cSmartViewsForStackElements).FullName,
                                               Properties.Resources.cSmartViewsForStackElementsOld16);

            DockableMenuItemmcSmartViewsForStackElements.LongDescription = Localization.GetString("cSmartViewsForStackElementsTooltip");
            DockableMenuItemmcSmartViewsForStackElements.LargeImage = Properties.Resources.cSmartViewsForStackElements32;

            // This item passes its 32-named resource both as the constructor image and as the
            // large image.
            DockableMenuItem DockableMenuItemmcSmartViewsUpdate = new DockableMenuItem(
                                            typeof(Commands.cSmartViewsUpdate).FullName,
                                            Localization.GetString("cSmartViewsUpdate"),
                                            assemblyLocationOfAddin,
                                            typeof(Commands.cSmartViewsUpdate).FullName,
                                            Properties.Resources.cSmartViewsUpdate32);

            DockableMenuItemmcSmartViewsUpdate.LongDescription = Localization.GetString("cSmartViewsUpdateTooltip");
            DockableMenuItemmcSmartViewsUpdate.LargeImage = Properties.Resources.cSmartViewsUpdate32;

            DockableMenuItem DockableMenuItemmcDeleteViews = new DockableMenuItem(
                                            typeof(Commands.cDeleteViews).FullName,
                                            Localization.GetString("cDeleteViews"),
                                            assemblyLocationOfAddin,
                                            typeof(Commands.cDeleteViews).FullName,
                                            Properties.Resources.cDeleteViews16);

            DockableMenuItemmcDeleteViews.LongDescription = Localization.GetString("cDeleteViewsTooltip");
            DockableMenuItemmcDeleteViews.LargeImage = Properties.Resources.cDeleteViews16;

            // This single instance is later added to both the first and the second group. Any
            // property change on it shows up in both places.
            DockableMenuItem DockableMenuItemmcSmartDimension = new DockableMenuItem(
                                            typeof(Commands.cSmartDimension).FullName,
                                            Localization.GetString("cSmartDimension"),
                                            assemblyLocationOfAddin,
                                            typeof(Commands.cSmartDimension).FullName,
                                            Properties.Resources.cSmartDimension32);

            DockableMenuItemmcSmartDimension.LongDescription = Localization.GetString("cSmartDimensionTooltip");
            DockableMenuItemmcSmartDimension.LargeImage = Properties.Resources.cSmartDimension32;

            // Group 1 holds four items in this order: create, update, delete views, and dimension.
            DocableMenuGroup DocableMenuGroup1 = new DocableMenuGroup();
            // Unlike the third group's heading, this call passes a literal English text as a
            // second argument beside the resource key.
            DocableMenuGroup1.Definition.Text = Localization.GetString("DockGroupCreateModify", "Create/Modify");
            DocableMenuGroup1.MenuItems.Add(DockableMenuItemmSmartViews);
            DocableMenuGroup1.MenuItems.Add(DockableMenuItemmcSmartViewsUpdate);
            DocableMenuGroup1.MenuItems.Add(DockableMenuItemmcDeleteViews);
            DocableMenuGroup1.MenuItems.Add(DockableMenuItemmcSmartDimension);

            // Adding group 1 before the others makes it the first entry in MenuGroups.
            DocableMenu1.MenuGroups.Add(DocableMenuGroup1);

            // The update command for multiple elements is built only now, after group 1 has been
            // attached. Building order does not affect placement; only the Add calls below do.
            DockableMenuItem DockableMenuItemmcSmartViewsUpdateForStackElements = new DockableMenuItem(
                                            typeof(Commands.cSmartViewsUpdateForStackElements).FullName,
                                            Localization.GetString("cSmartViewsUpdateForStackElements"),
                                            assemblyLocationOfAddin,
                                            typeof(Commands.cSmartViewsUpdateForStackElements).FullName,
                                            Properties.Resources.cSmartViewsUpdateForStackElements16);

            DockableMenuItemmcSmartViewsUpdateForStackElements.LongDescription = Localization.GetString("cSmartViewsUpdateForStackElementsTooltip");
            DockableMenuItemmcSmartViewsUpdateForStackElements.LargeImage = Properties.Resources.cSmartViewsUpdateForStackElements32;

            // Group 2 collects the commands that act on multiple elements. It ends with the same
            // dimension item object already placed in group 1.
            DocableMenuGroup DocableMenuGroup2 = new DocableMenuGroup();
            DocableMenuGroup2.Definition.Text = Localization.GetString("DockGroupCreateModifyStackViews", "Create/Modify Multiple Elements");
            DocableMenuGroup2.MenuItems.Add(DockableMenuItemmcSmartViewsForStackElements);
            DocableMenuGroup2.MenuItems.Add(DockableMenuItemmcSmartViewsUpdateForStackElements);
            DocableMenuGroup2.MenuItems.Add(DockableMenuItemmcSmartDimension);

            DocableMenu1.MenuGroups.Add(DocableMenuGroup2);

            // The five items from here to the third group are all configuration commands. Each
            // follows the same pattern: constructor, then tooltip and large image.
            DockableMenuItem DockableMenuItemmcSmartViewsConfiguration = new DockableMenuItem(
                                            typeof(Commands.cSmartViewsConfiguration).FullName,
                                            Localization.GetString("cSmartViewsConfiguration"),
                                            assemblyLocationOfAddin,
                                            typeof(Commands.cSmartViewsConfiguration).FullName,
                                            Properties.Resources.cSmartViewsConfiguration16);

            DockableMenuItemmcSmartViewsConfiguration.LongDescription = Localization.GetString("cSmartViewsConfigurationTooltip");
            DockableMenuItemmcSmartViewsConfiguration.LargeImage = Properties.Resources.cSmartViewsConfiguration16;

            DockableMenuItem DockableMenuItemmcSmartDimensionsConfiguration = new DockableMenuItem(
                                            typeof(Commands.cSmartDimensionsConfiguration).FullName,
                                            Localization.GetString("cSmartDimensionsConfiguration"),
                                            assemblyLocationOfAddin,
                                            typeof(Commands.cSmartDimensionsConfiguration).FullName,
                                            Properties.Resources.cSmartDimensionsConfiguration16);

            DockableMenuItemmcSmartDimensionsConfiguration.LongDescription = Localization.GetString("cSmartDimensionsConfigurationTooltip");
            DockableMenuItemmcSmartDimensionsConfiguration.LargeImage = Properties.Resources.cSmartDimensionsConfiguration16;

            // Like the other configuration items, its icon and large image come from 16-named
            // resources.
            DockableMenuItem DockableMenuItemmcSmartTaggingConfiguration = new DockableMenuItem(
                                typeof(Commands.cSmartTaggingConfiguration).FullName,
                                Localization.GetString("cSmartTaggingConfiguration"),
                                assemblyLocationOfAddin,
                                typeof(Commands.cSmartTaggingConfiguration).FullName,
                                Properties.Resources.cSmartTaggingConfiguration16);

            DockableMenuItemmcSmartTaggingConfiguration.LongDescription = Localization.GetString("cSmartTaggingConfigurationTooltip");
            DockableMenuItemmcSmartTaggingConfiguration.LargeImage = Properties.Resources.cSmartTaggingConfiguration16;

            DockableMenuItem DockableMenuItemmcConfigurePaths = new DockableMenuItem(
               typeof(Commands.cConfigurePaths).FullName,
               Localization.GetString("cConfigurePaths"),
               assemblyLocationOfAddin,
               typeof(Commands.cConfigurePaths).FullName,
               Properties.Resources.cConfigurePaths16);

            DockableMenuItemmcConfigurePaths.LongDescription = Localization.GetString("cConfigurePathsTooltip");
            DockableMenuItemmcConfigurePaths.LargeImage = Properties.Resources.cConfigurePaths16;

            DockableMenuItem DockableMenuItemmcDimensioningRuleConfigurePaths = new DockableMenuItem(
               typeof(Commands.cDimensioningRuleConfigurePaths).FullName,
               Localization.GetString("cDimensioningRuleConfigurePaths"),
               assemblyLocationOfAddin,
               typeof(Commands.cDimensioningRuleConfigurePaths).FullName,
               Properties.Resources.cDimensioningRuleConfigurePaths16);

            DockableMenuItemmcDimensioningRuleConfigurePaths.LongDescription = Localization.GetString("cDimensioningRuleConfigurePathsTooltip");
            DockableMenuItemmcDimensioningRuleConfigurePaths.LargeImage = Properties.Resources.cDimensioningRuleConfigurePaths16;

            // Group 3 receives all five configuration items, in the order they were built.
            DocableMenuGroup DocableMenuGroup3 = new DocableMenuGroup();
            // Only the key is given here, with no second text argument.
            DocableMenuGroup3.Definition.Text = Localization.GetString("DockGroupConfiguration");
            DocableMenuGroup3.MenuItems.Add(DockableMenuItemmcSmartViewsConfiguration);
            DocableMenuGroup3.MenuItems.Add(DockableMenuItemmcSmartDimensionsConfiguration);
            DocableMenuGroup3.MenuItems.Add(DockableMenuItemmcSmartTaggingConfiguration);
            DocableMenuGroup3.MenuItems.Add(DockableMenuItemmcConfigurePaths);
            DocableMenuGroup3.MenuItems.Add(DockableMenuItemmcDimensioningRuleConfigurePaths);
            
            // Added last, so this group ends up third in MenuGroups.
            DocableMenu1.MenuGroups.Add(DocableMenuGroup3);

            // The caller receives the whole tree. Because nothing is cached, a repeated call
            // creates new group and item objects rather than returning these.
            return DocableMenu1;
        }
    }
}
