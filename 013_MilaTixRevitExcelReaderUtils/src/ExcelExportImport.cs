/*
 * Uses ClosedXML to move a DataTable to and from an .xlsx file. Export writes every value as text.
 * Import reads the first sheet's used range, matches its header cells to the table's columns by
 * name and appends one row per data row. The dialog overloads do nothing when the user cancels or
 * no file name is given.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace MilaTix.Revit.ExcelReader
{
    /// <summary>A table to a workbook the user names (a header row, then a row per row) and back.</summary>
    public static class ExcelExportImport
    {
        public static class Export
        {
            public static void ExportToExcel(DataTable table)
            {
                using (var dialog = new SaveFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx", DefaultExt = "xlsx", AddExtension = true })
                {
                    if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.FileName)) return;
                    ExportToExcel(table, dialog.FileName);
                }
            }

            public static void ExportToExcel(DataTable table, string fileName)
            {
                using (var workbook = new XLWorkbook())
                {
                    // A blank or whitespace table name falls back to Sheet1.
                    var sheet = workbook.Worksheets.Add(string.IsNullOrWhiteSpace(table.TableName) ? "Sheet1" : table.TableName);
                    for (int c = 0; c < table.Columns.Count; c++)
                        sheet.Cell(1, c + 1).Value = table.Columns[c].ColumnName;
                    // Cells are 1-based and row 1 holds the headers, so Rows[r][c] goes to row r +
                    // 2, column c + 1; for example Rows[0][0] lands in A2.
                    for (int r = 0; r < table.Rows.Count; r++)
                        for (int c = 0; c < table.Columns.Count; c++)
                            sheet.Cell(r + 2, c + 1).Value = Convert.ToString(table.Rows[r][c]);
                    workbook.SaveAs(fileName);
                }
            }
        }

        public static class Import
        {
            /// <summary>Fills the table from a workbook the user picks: its first sheet's columns matched by header.</summary>
            public static void ImportFromExcel(ref DataTable table)
            {
                using (var dialog = new OpenFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.FileName)) return;
                    ImportFromExcel(ref table, dialog.FileName);
                }
            }

            public static void ImportFromExcel(ref DataTable table, string fileName)
            {
                using (var workbook = new XLWorkbook(fileName))
                {
                    var sheet = workbook.Worksheets.First();
                    var used = sheet.RangeUsed();
                    // A sheet with no used cells has no used range, and the table is left as it
                    // was.
                    if (used == null) return;
                    var headers = used.FirstRow().Cells().Select(c => c.GetString()).ToList();
                    // The first used row is taken as the header. Every later non-empty row is
                    // appended, and rows already in the table are kept.
                    foreach (var xlRow in used.RowsUsed().Skip(1))
                    {
                        var row = table.NewRow();
                        for (int c = 0; c < headers.Count; c++)
                        {
                            // Headers with no column of that name are skipped. Cell indexes are
                            // relative to the used range, so a range that starts after column A
                            // still lines up with its headers.
                            if (!table.Columns.Contains(headers[c])) continue;
                            var text = xlRow.Cell(c + 1).GetString();
                            var column = table.Columns[headers[c]];
                            // Empty cells are skipped, so the column keeps the new row's default
                            // value.
                            if (string.IsNullOrEmpty(text)) continue;
                            // Non-string columns are parsed with the invariant culture, so "1.5"
                            // reads as 1.5 whatever the system locale. Text that cannot be
                            // converted throws and ends the import part way, and the rows added
                            // before it stay in the table.
                            row[column] = column.DataType == typeof(string) ? (object)text : Convert.ChangeType(text, column.DataType, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        table.Rows.Add(row);
                    }
                }
            }
        }
    }
}
