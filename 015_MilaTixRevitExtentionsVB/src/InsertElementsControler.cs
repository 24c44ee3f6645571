using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;

namespace MilaTix.Revit.Extentions.VB
{
    /// <summary>
    /// Keeps the rule-parameter grid consistent while it is edited: the edited value goes into its rule parameter;
    /// a horizontal connection (ConnectionType "H") shows its ConnectionDirection row, a vertical one hides it; the
    /// IntersectionFamilyType row can be edited only once an IntersectionCategory is chosen.
    /// </summary>
    internal class InsertElementsControler
    {
        public void ParameterCellValueChanged(DataGridView grid, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= grid.Rows.Count) return;
            var row = grid.Rows[e.RowIndex];
            if (!(row.Cells["RuleParameter"].Value is RuleParameter parameter)) return;
            parameter.SetGridValue(row.Cells["Value"].Value);
            switch (parameter.Name)
            {
                case GlobalConstantsIE.ConnectionType_RuleParameterName:
                    var direction = FindRow(grid, GlobalConstantsIE.ConnectionDirection_RuleParameterName);
                    if (direction != null)
                    {
                        if (grid.CurrentCell?.OwningRow == direction) grid.CurrentCell = null;
                        direction.Visible = parameter.ValueString == GlobalConstantsIE.ConnectionType_H_RuleParameterName;
                    }
                    break;
                case GlobalConstantsIE.IntersectionCategory_RuleParameterName:
                    var familyType = FindRow(grid, GlobalConstantsIE.IntersectionFamilyType_RuleParameterName);
                    if (familyType != null)
                        familyType.Cells["Value"].ReadOnly = string.IsNullOrEmpty(parameter.ValueString);
                    break;
            }
        }

        /// <summary>Read-only values greyed, separator rows bold.</summary>
        public void SetParametersFormating(DataGridView grid)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                var value = row.Cells["Value"];
                value.Style.BackColor = value.ReadOnly ? SystemColors.Control : SystemColors.Window;
                if (row.Cells["RuleParameter"].Value is RuleParameter parameter && parameter.Separtator)
                    row.DefaultCellStyle.Font = new Font(grid.Font, FontStyle.Bold);
            }
        }

        private static DataGridViewRow FindRow(DataGridView grid, string name) =>
            grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.Cells["RuleParameter"].Value as RuleParameter)?.Name == name);
    }
}
