using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common
{
    /// <summary>What is known of the parameters a grid shows: a description per parameter, shown as its column's tip.</summary>
    public class ParameterDataManager
    {
        public Dictionary<string, string> Descriptions { get; } = new Dictionary<string, string>();

        private string _fileName;

        /// <summary>The descriptions kept for the active project (ParameterData_&lt;project title&gt;.xml in the application data folder).</summary>
        public static ParameterDataManager Init(UIApplication uiApp)
        {
            var manager = new ParameterDataManager { _fileName = "ParameterData_" + uiApp.ActiveUIDocument.Document.Title + ".xml" };
            if (ApplicationData.DeserializeXml(typeof(List<KeyValue>), manager._fileName) is List<KeyValue> saved)
                foreach (KeyValue kv in saved.Where(kv => kv != null && !string.IsNullOrEmpty(kv.Key)))
                    manager.Descriptions[kv.Key] = kv.Value;
            return manager;
        }

        public void SetToolTips(ref DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
                if (Descriptions.TryGetValue(column.Name, out var text))
                    column.ToolTipText = text;
        }

        /// <summary>Takes the column's tip as the description of the parameter it fills (kept by name, whatever the category); an empty tip changes nothing.</summary>
        public void UpdateParameterToolTip(DataGridViewColumn column, BuiltInCategory builtInCategory)
        {
            if (!string.IsNullOrEmpty(column.ToolTipText))
                Descriptions[column.Name] = column.ToolTipText;
        }

        /// <summary>Saves the descriptions for the next Init.</summary>
        public void Serialize()
        {
            ApplicationData.SerializeXml(Descriptions.Select(kv => new KeyValue(kv.Key, kv.Value)).ToList(), _fileName);
        }
    }
}
