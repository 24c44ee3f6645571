using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace MilaTix.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>How a rule parameter's choices are offered: a pick list from one table, or a set of rows picked from a data set.</summary>
    public enum DataSourceDataType { DataTable, DataSet }

    /// <summary>
    /// The choices of a rule parameter taken from data: a table (or a data set holding it) whose DisplayName column
    /// is shown and whose ValueName column holds the value behind it. The choice made is kept by its display name.
    /// </summary>
    public class DataSourceModel
    {
        public DataSourceDataType DataSourceType { get; set; }
        public string DataTableName { get; set; }
        public string DisplayName { get; set; }
        public string ValueName { get; set; }
        public string SelectedDisplayName { get; set; }
        /// <summary>The display names of the rows picked (DataSet sources).</summary>
        public List<string> ValueStrings { get; set; } = new List<string>();

        [XmlIgnore] public DataSet DataSet;

        [XmlIgnore]
        public DataTable DataTable => DataSet?.Tables[DataTableName];

        /// <summary>The picked rows' display names as one text.</summary>
        public string ValueStrings_ToString() => string.Join("; ", ValueStrings ?? new List<string>());

        /// <summary>The value (ValueName column, as text) of the row shown under the chosen display name, or null.</summary>
        public string GetValueByDisplayName() => Row(DisplayName, SelectedDisplayName)?[ValueName]?.ToString();

        /// <summary>The display name of the row holding a value, or null.</summary>
        public string GetDisplayName(object value) => Row(ValueName, value?.ToString())?[DisplayName]?.ToString();

        /// <summary>The value of the row whose value reads as the given text, or null.</summary>
        public object GetValue(string value) => Row(ValueName, value)?[ValueName];

        private DataRow Row(string column, string text) =>
            DataTable == null || text == null ? null : DataTable.Rows.Cast<DataRow>().FirstOrDefault(r => r[column]?.ToString() == text);
    }
}
