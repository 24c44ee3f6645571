using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// Joins a TreeConfigMainWindow to where its configurations come from.
    /// </summary>
    public abstract class ConfigManagerBase
    {
        public Document Doc { get; }
        public TreeConfigMainWindow Window { get; }

        /// <summary>
        /// The combo box of the configurations to pick from.
        /// </summary>
        public ComboBox CbConfigs { get; set; }

        /// <summary>
        /// The configuration current when the window opened.
        /// </summary>
        public string DefaultConfigName { get; set; }

        protected ConfigManagerBase(Document doc, TreeConfigMainWindow window)
        {
            Doc = doc;
            Window = window;
        }
    }
}
