/*
 * Asks for an .xlsx path and, unless the dialog is cancelled, writes the grid to one worksheet
 * with ClosedXML: a header row of column titles, then one row per visible data row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using ClosedXML.Excel;

namespace MilaTix.Revit.Extentions.Export
{
    /// <summary>Writes what a grid shows (its visible columns and rows) to an Excel workbook the user names.</summary>
    public static class Excel
    {
        public static void ExportToExcel(DataGridView dataGridView)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Localization.GetString("globalCaptionExcelFiles", "Excel Workbook") + " (*.xlsx)|*.xlsx";
                dialog.DefaultExt = "xlsx";
                dialog.AddExtension = true;
                if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.FileName))
                    return;
                // Sorted by DisplayIndex so the sheet follows the column order the user sees, not
                // the order of the Columns collection.
                DataGridViewColumn[] columns = dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToArray();
                using (XLWorkbook workbook = new XLWorkbook())
                {
                    IXLWorksheet sheet = workbook.Worksheets.Add("Sheet1");
                    for (int c = 0; c < columns.Length; c++)
                        sheet.Cell(1, c + 1).Value = columns[c].HeaderText;
                    // Data begins under the header row; r advances only for rows written, so
                    // hidden rows leave no gaps.
                    int r = 2;
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        // The placeholder row an editable grid shows at its end is skipped.
                        if (!row.Visible || row.IsNewRow)
                            continue;
                        for (int c = 0; c < columns.Length; c++)
                        {
                            // Cells are read by the column's own Index, since c counts displayed
                            // order.
                            object value = row.Cells[columns[c].Index].Value;
                            IXLCell cell = sheet.Cell(r, c + 1);
                            // Numbers and booleans keep their type so Excel can sort and sum them;
                            // other values become text, and null or DBNull leave the cell empty.
                            if (value is double d) cell.Value = d;
                            else if (value is int i) cell.Value = i;
                            else if (value is bool b) cell.Value = b;
                            else if (value != null && value != DBNull.Value) cell.Value = Convert.ToString(value);
                        }
                        r++;
                    }
                    sheet.Columns().AdjustToContents();
                    workbook.SaveAs(dialog.FileName);
                }
            }
        }
    }
}
