/*
 * Builds the column layout for an interference browser's grid and binds a table to a DataGridView.
 * GetTmpTable returns an empty table with only columns: the grouping fields first, read-only, then
 * every other source column in its order. ShowTmpTable binds a table, sets tooltips, restores
 * saved widths by column name and then raises the data-source event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls.Modify3.Interfaces;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Shows the rows of an interference browser: every column of the data (grouping columns first), so the
    /// relation keys stay at hand; the column widths the user set are kept.
    /// </summary>
    public class ShowDataTableOpenings : IDislapayDataTable
    {
        public DataTable GetTmpTable(DataTable dataTable, List<string> groupFields, List<string> visibleColumns)
        {
            DataTable table = new DataTable();
            // A group field missing from the source is skipped, and a repeated one is added only
            // once.
            foreach (string field in groupFields)
            {
                if (dataTable.Columns.Contains(field) && !table.Columns.Contains(field))
                {
                    table.Columns.Add(field, dataTable.Columns[field].DataType).ReadOnly = true;
                }
            }
            // Columns already added as group fields are not repeated, so source columns A,B,C with
            // group B give B,A,C.
            foreach (DataColumn column in dataTable.Columns)
            {
                if (!table.Columns.Contains(column.ColumnName))
                {
                    table.Columns.Add(column.ColumnName, column.DataType);
                }
            }
            return table;
        }

        /// <summary>With refreshDataNeeded false nothing is shown.</summary>
        public void ShowTmpTable(DataTable table, bool refreshDataNeeded, DataGridView dataGridView, List<string> groupFields, DataTable dataTable,
            ParameterDataManager parameterData, EventHandler dataSourceChanged, Dictionary<string, int> columnsWidths)
        {
            if (!refreshDataNeeded)
            {
                return;
            }
            // Clearing the source before binding makes the grid bind afresh, even when the same
            // table object is passed again.
            dataGridView.DataSource = null;
            dataGridView.DataSource = table;
            parameterData?.SetToolTips(ref dataGridView);
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Columns without a saved width keep the width the binding gave them, and a null
                // dictionary leaves every width as it is.
                if (columnsWidths != null && columnsWidths.TryGetValue(column.Name, out int width))
                {
                    column.Width = width;
                }
            }
            dataSourceChanged?.Invoke(dataGridView, EventArgs.Empty);
        }
    }
}
