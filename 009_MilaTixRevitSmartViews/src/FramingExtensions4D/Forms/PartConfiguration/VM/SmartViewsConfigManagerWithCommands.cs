using Autodesk.Revit.UI;
using MilaTix.CommonControls.UI.TreeConfiguration;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace MilaTix.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>The commands of a view configuration's tabs: the configuration they edit and where its dimensioning rules are.</summary>
    public class SmartViewsConfigManagerWithCommands
    {
        private readonly UIApplication _uiApp;

        public SmartViewsConfigManagerWithCommands(TreeConfigMainWindow form, UIApplication uiApp, string activateConfiguration)
        {
            Form = form;
            _uiApp = uiApp;
        }

        public TreeConfigMainWindow Form { get; }

        /// <summary>The configuration the tabs edit.</summary>
        public IWorkShopmanager DefaultDefaultWorkShopmanager { get; set; }

        /// <summary>The folder of the dimensioning rules the view rules choose among.</summary>
        public string PathSmartDimensionsAppSettings { get; set; }
    }
}
