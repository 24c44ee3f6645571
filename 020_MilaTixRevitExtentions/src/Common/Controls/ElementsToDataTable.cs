using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.UnitUtilities;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Lays elements out as a table: a row per element and a column per parameter, values as the document shows
    /// them (Yes/No as bool). Two hidden columns go with each row: its ElementInfoCS ("ZALTEZAElementHid") and the
    /// names of its parameters that may be edited ("ZALTEZAElementHIDParameters").
    /// </summary>
    public class ElementsToDataTable
    {
        public const string ElementColumnName = "ZALTEZAElementHid";
        public const string EditableParametersColumnName = "ZALTEZAElementHIDParameters";
        public const string IdColumnName = "Id";

        private readonly bool _includeTypeParameters;

        /// <summary>includeTypeParameters: the columns take the parameters of the elements' types too.</summary>
        public ElementsToDataTable(bool includeTypeParameters)
        {
            _includeTypeParameters = includeTypeParameters;
        }

        /// <summary>
        /// allParameters gets every parameter met, commonParameters those every element has; the hidden columns go
        /// into hiddenColumns. Elements of documents not in documents are read-only.
        /// </summary>
        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> documents)
        {
            DataTable table = new DataTable();
            table.Columns.Add(ElementColumnName, typeof(ElementInfoCS));
            table.Columns.Add(EditableParametersColumnName, typeof(HashSet<string>));
            // the browsers find a row's element by its id in the "Id" column (a number)
            table.Columns.Add(IdColumnName, typeof(int));
            hiddenColumns.Add(ElementColumnName);
            hiddenColumns.Add(EditableParametersColumnName);
            hiddenColumns.Add(IdColumnName);

            Dictionary<string, ParameterInfo> common = null;
            foreach (ElementInfoCS elementInfo in elements)
            {
                if (documents != null && !documents.Contains(elementInfo.Element.Document))
                    elementInfo.ReadOnly = true;
                DataRow row = table.NewRow();
                HashSet<string> editable = new HashSet<string>();
                Dictionary<string, ParameterInfo> own = new Dictionary<string, ParameterInfo>();
                foreach (Parameter parameter in Parameters(elementInfo.Element))
                {
                    string name = parameter.Definition.Name;
                    if (own.ContainsKey(name))
                        continue;
                    own[name] = new ParameterInfo(parameter);
                    if (!allParameters.ContainsKey(name))
                        allParameters[name] = own[name];
                    if (!table.Columns.Contains(name))
                        table.Columns.Add(name, ColumnType(parameter)).ReadOnly = parameter.StorageType == StorageType.ElementId;
                    row[name] = Value(parameter, table.Columns[name].DataType);
                    if (!parameter.IsReadOnly && !elementInfo.ReadOnly && parameter.StorageType != StorageType.ElementId && parameter.Element == elementInfo.Element)
                        editable.Add(name);
                }
                common = common == null ? own : common.Where(p => own.ContainsKey(p.Key)).ToDictionary(p => p.Key, p => p.Value);
                row[ElementColumnName] = elementInfo;
                row[IdColumnName] = (int)elementInfo.Id;
                row[EditableParametersColumnName] = editable;
                table.Rows.Add(row);
            }
            commonParameters = common ?? new Dictionary<string, ParameterInfo>();
            return table;
        }

        /// <summary>
        /// The same; with readOnly every row is read-only, and with collectGroupingParameters groupingParameters also gets
        /// every parameter met that it lacks.
        /// </summary>
        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> documents, bool readOnly, bool collectGroupingParameters,
            ref Dictionary<string, ParameterInfo> groupingParameters)
        {
            if (readOnly)
                foreach (ElementInfoCS elementInfo in elements)
                    elementInfo.ReadOnly = true;
            Dictionary<string, ParameterInfo> met = new Dictionary<string, ParameterInfo>();
            DataTable table = BuildTable(elements, hiddenColumns, ref met, ref commonParameters, documents);
            foreach (KeyValuePair<string, ParameterInfo> parameter in met)
            {
                if (!allParameters.ContainsKey(parameter.Key))
                    allParameters[parameter.Key] = parameter.Value;
                if (collectGroupingParameters && !groupingParameters.ContainsKey(parameter.Key))
                    groupingParameters[parameter.Key] = parameter.Value;
            }
            return table;
        }

        /// <summary>
        /// Adds to an existing table the columns the elements have and it lacks, filled row by row (rows are matched
        /// by their element); the table's own columns and values are kept. With no table a new one is built. The
        /// stand-in reads every parameter of an element at once, so the field groups ask for nothing more.
        /// </summary>
        public DataTable RefillDataTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> documents, bool refill, DataTable dataTable,
            MilaTix.Global.ElementFieldGroups groups, List<Document> allDocuments)
        {
            DataTable fresh = BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, documents);
            if (dataTable == null || !dataTable.Columns.Contains(ElementColumnName))
                return fresh;
            Dictionary<ElementInfoCS, DataRow> freshRows = fresh.Rows.Cast<DataRow>().ToDictionary(r => (ElementInfoCS)r[ElementColumnName]);
            foreach (DataColumn column in fresh.Columns)
            {
                if (dataTable.Columns.Contains(column.ColumnName))
                    continue;
                dataTable.Columns.Add(column.ColumnName, column.DataType).ReadOnly = column.ReadOnly;
                DataColumn added = dataTable.Columns[column.ColumnName];
                added.ReadOnly = false;
                foreach (DataRow row in dataTable.Rows)
                    if (row.RowState != DataRowState.Deleted && row[ElementColumnName] is ElementInfoCS info && freshRows.TryGetValue(info, out DataRow source))
                        row[column.ColumnName] = source[column.ColumnName];
                added.ReadOnly = column.ReadOnly;
            }
            return dataTable;
        }

        private IEnumerable<Parameter> Parameters(Element element)
        {
            foreach (Parameter parameter in element.GetOrderedParameters())
                yield return parameter;
            if (_includeTypeParameters && element.Document != null && element.Document.GetElement(element.GetTypeId()) is ElementType type)
                foreach (Parameter parameter in type.GetOrderedParameters())
                    yield return parameter;
        }

        private static Type ColumnType(Parameter parameter)
        {
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return typeof(double);
                case StorageType.Integer:
                    return parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo ? typeof(bool) : typeof(int);
                default:
                    return typeof(string);
            }
        }

        private static object Value(Parameter parameter, Type columnType)
        {
            if (!parameter.HasValue)
                return DBNull.Value;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return columnType == typeof(double) ? (object)parameter.AsDouble().To_Parameter_Dut(parameter) : parameter.AsValueString();
                case StorageType.Integer:
                    if (columnType == typeof(bool))
                        return parameter.AsInteger() != 0;
                    return columnType == typeof(int) ? (object)parameter.AsInteger() : parameter.AsValueString();
                case StorageType.String:
                    return parameter.AsString();
                default:
                    return parameter.AsValueString();
            }
        }
    }
}
