using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ClosedXML.Excel;
using MilaTix.Revit.ExcelReader;
using MilaTix.Revit.Extentions.Common.Controls.DataReader;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class ExcelReadFunctions
    {
        /// <summary>
        /// Reads the workbook's first sheet for the data reader: its first row names the columns (each also a
        /// grouping field and a parameter), the other rows are the data, each keyed by a new guid. Null when the
        /// workbook can't be read or has no header.
        /// </summary>
        public static DataTable OpenExcelFileAndExtractRequiredDataForDataReader(string filePath, ref List<string> filterSettingsList, ref Dictionary<string, DataReaderParameterInfo> dataReaderParameterInfo)
        {
            List<string> headers;
            try
            {
                using (XLWorkbook workbook = new XLWorkbook(filePath))
                {
                    IXLRange used = workbook.Worksheets.First().RangeUsed();
                    if (used == null)
                        return null;
                    headers = used.FirstRow().Cells().Select(c => c.GetString().Trim()).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
            if (headers.Count == 0 || headers.Any(string.IsNullOrEmpty))
                return null;

            DataTable table = new DataTable();
            foreach (string header in headers.Distinct())
                table.Columns.Add(header, typeof(string));
            ExcelExportImport.Import.ImportFromExcel(ref table, filePath);

            table.Columns.Add(DataReaderGlobalParameters.columnName_Guid, typeof(string));
            foreach (DataRow row in table.Rows)
                row[DataReaderGlobalParameters.columnName_Guid] = Guid.NewGuid().ToString();

            filterSettingsList = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => n != DataReaderGlobalParameters.columnName_Guid).ToList();
            dataReaderParameterInfo = filterSettingsList.ToDictionary(n => n, n => new DataReaderParameterInfo { Name = n, ToolTip = string.Empty, parameterType = Autodesk.Revit.DB.SpecTypeId.String.Text });
            return table;
        }
    }
}
