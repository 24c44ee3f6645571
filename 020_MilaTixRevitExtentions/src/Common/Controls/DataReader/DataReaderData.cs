using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>
    /// A data-reader text file: tab-separated rows; the first line holds the column names, an optional second line
    /// starting with '#' holds each column's tooltip (its first cell is the '#' plus the first tooltip), and every
    /// other non-empty line is a row. A file is in a good format when it has a header and no row holds more cells
    /// than the header. Built with the document (project-information filter), only the rows whose values agree
    /// with the project information's parameters of the same column names are read.
    /// </summary>
    public class DataReaderData
    {
        public const char Separator = '\t';
        public const string ToolTipsLinePrefix = "#";

        private readonly Document _projectInfoDocument;
        private readonly List<string> _headers = new List<string>();
        private readonly List<string[]> _rows = new List<string[]>();

        public bool GoodFormat { get; private set; }
        public Dictionary<string, string> ColumnsToolTipsDictionary { get; } = new Dictionary<string, string>();
        /// <summary>The fields the grid may be grouped by: every column of the file.</summary>
        public List<string> ControlerFields => new List<string>(_headers);
        public Dictionary<string, DataReaderParameterInfo> DataReaderParameterInfo { get; } = new Dictionary<string, DataReaderParameterInfo>();

        public DataReaderData(string filePath)
        {
            Read(filePath);
        }

        public DataReaderData(Document document, string filePath) : this(filePath)
        {
            _projectInfoDocument = document;
        }

        private void Read(string filePath)
        {
            if (!File.Exists(filePath))
                return;

            List<string> lines = File.ReadAllLines(filePath, Encoding.UTF8).Where(l => l.Trim().Length > 0).ToList();
            if (lines.Count == 0)
                return;

            _headers.AddRange(lines[0].Split(Separator).Select(h => h.Trim()));
            if (_headers.Any(string.IsNullOrEmpty) || _headers.Distinct(StringComparer.OrdinalIgnoreCase).Count() != _headers.Count)
                return;

            int first = 1;
            if (lines.Count > 1 && lines[1].StartsWith(ToolTipsLinePrefix))
            {
                string[] tips = lines[1].Substring(ToolTipsLinePrefix.Length).Split(Separator);
                for (int i = 0; i < tips.Length && i < _headers.Count; i++)
                    ColumnsToolTipsDictionary[_headers[i]] = tips[i];
                first = 2;
            }

            for (int i = first; i < lines.Count; i++)
            {
                string[] cells = lines[i].Split(Separator);
                if (cells.Length > _headers.Count)
                    return;
                _rows.Add(cells);
            }

            foreach (string header in _headers)
            {
                string tip;
                ColumnsToolTipsDictionary.TryGetValue(header, out tip);
                DataReaderParameterInfo[header] = new DataReaderParameterInfo { Name = header, ToolTip = tip ?? string.Empty, parameterType = SpecTypeId.String.Text };
            }
            GoodFormat = true;
        }

        /// <summary>The rows as a table of text columns, plus a hidden guid column keying each row.</summary>
        public DataTable ToDataTable(Document document)
        {
            DataTable table = new DataTable();
            foreach (string header in _headers)
                table.Columns.Add(header, typeof(string));
            table.Columns.Add(DataReaderGlobalParameters.columnName_Guid, typeof(string));

            ProjectInfo projectInfo = _projectInfoDocument != null ? (document ?? _projectInfoDocument).ProjectInformation : null;

            foreach (string[] cells in _rows)
            {
                if (projectInfo != null && !AgreesWithProjectInfo(cells, projectInfo))
                    continue;

                DataRow row = table.NewRow();
                for (int i = 0; i < _headers.Count; i++)
                    row[_headers[i]] = i < cells.Length ? cells[i].Trim() : string.Empty;
                row[DataReaderGlobalParameters.columnName_Guid] = Guid.NewGuid().ToString();
                table.Rows.Add(row);
            }
            return table;
        }

        private bool AgreesWithProjectInfo(string[] cells, ProjectInfo projectInfo)
        {
            for (int i = 0; i < _headers.Count && i < cells.Length; i++)
            {
                Parameter parameter = projectInfo.LookupParameter(_headers[i]);
                if (parameter == null)
                    continue;
                string value = parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
                if (!string.IsNullOrEmpty(value) && !string.Equals(value, cells[i].Trim(), StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>Writes the table in the file's format (the guid column left out), with the tooltips read.</summary>
        public void SaveToFile(DataTable dataTable, string filePath)
        {
            List<DataColumn> columns = dataTable.Columns.Cast<DataColumn>()
                .Where(c => !c.ColumnName.Equals(DataReaderGlobalParameters.columnName_Guid, StringComparison.OrdinalIgnoreCase)).ToList();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(Separator.ToString(), columns.Select(c => c.ColumnName)));
            if (ColumnsToolTipsDictionary.Count > 0)
            {
                sb.AppendLine(ToolTipsLinePrefix + string.Join(Separator.ToString(),
                    columns.Select(c => ColumnsToolTipsDictionary.ContainsKey(c.ColumnName) ? ColumnsToolTipsDictionary[c.ColumnName] : string.Empty)));
            }
            foreach (DataRow row in dataTable.Rows)
            {
                sb.AppendLine(string.Join(Separator.ToString(), columns.Select(c => Convert.ToString(row[c]).Replace(Separator, ' ').Replace("\r", " ").Replace("\n", " "))));
            }
            File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
        }
    }
}
