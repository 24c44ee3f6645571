using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify3.Interfaces
{
    /// <summary>Lays out and shows the grid table of a browser in its own way in place of the built-in one.</summary>
    public interface IDislapayDataTable
    {
        DataTable GetTmpTable(DataTable dataTable, List<string> groupFields, List<string> visibleColumns);

        void ShowTmpTable(DataTable table, bool refreshDataNeeded, DataGridView dataGridView, List<string> groupFields, DataTable dataTable,
            ParameterDataManager parameterData, EventHandler dataSourceChanged, Dictionary<string, int> columnsWidths);
    }
}
