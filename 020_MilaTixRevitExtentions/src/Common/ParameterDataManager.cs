using System.Collections.Generic;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common
{
    /// <summary>What is known of the parameters a grid shows: a description per parameter, shown as its column's tip.</summary>
    public class ParameterDataManager
    {
        public Dictionary<string, string> Descriptions { get; } = new Dictionary<string, string>();

        public void SetToolTips(ref DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
                if (Descriptions.TryGetValue(column.Name, out var text))
                    column.ToolTipText = text;
        }
    }
}
