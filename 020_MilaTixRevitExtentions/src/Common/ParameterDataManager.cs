using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common
{
    /// <summary>
    /// The tool tips of grid columns that stand for parameters: a column gets the parameter's name and kind as the
    /// elements of a category in the active document hold it, and keeps it when the grid is laid out again.
    /// </summary>
    public class ParameterDataManager
    {
        private readonly Document _document;
        private readonly Dictionary<string, string> _toolTips = new Dictionary<string, string>();

        private ParameterDataManager(Document document)
        {
            _document = document;
        }

        public static ParameterDataManager Init(UIApplication uiApp)
        {
            return new ParameterDataManager(uiApp.ActiveUIDocument.Document);
        }

        /// <summary>Reads the column's parameter on the first element of the category that has it; none leaves the tip as it is.</summary>
        public void UpdateParameterToolTip(DataGridViewColumn column, BuiltInCategory category)
        {
            Parameter parameter = new FilteredElementCollector(_document).OfCategory(category).WhereElementIsNotElementType()
                .Select(e => e.LookupParameter(column.Name)).FirstOrDefault(p => p != null);
            if (parameter == null)
            {
                return;
            }
            string tip = parameter.Definition.Name + " (" + parameter.StorageType + (parameter.IsShared ? ", shared" : "") + ")";
            _toolTips[column.Name] = tip;
            column.ToolTipText = tip;
        }

        public void SetToolTips(ref DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (_toolTips.TryGetValue(column.Name, out string tip))
                {
                    column.ToolTipText = tip;
                }
            }
        }
    }
}
