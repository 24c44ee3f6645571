using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One setting of a rule: its name, caption and value (as text, and for a value with a unit also in the host's
    /// internal units), how it is edited (check box, pick list of key values, choices from data, button) and shown.
    /// </summary>
    public class RuleParameter
    {
        private Type _dataType;

        public string Name { get; set; }
        public string Caption { get; set; }
        public string ValueString { get; set; }
        /// <summary>The value in the host's internal units, for a parameter with a unit.</summary>
        public double ValueDouble { get; set; }
        /// <summary>The value's type by name ("System.Boolean", "System.Double"...); empty is text.</summary>
        public string DataTypeName { get; set; }
        /// <summary>The value kind (length, area...) of a value with a unit, by its type id.</summary>
        public string UnitTypeId { get; set; }
        public string Format { get; set; }
        public string Group { get; set; }
        public string ToolTipDescription { get; set; }
        public bool ReadOnly { get; set; }
        public bool Separtator { get; set; }
        public bool Hidden { get; set; }
        public bool ManualyAdded { get; set; }
        public List<RuleParameterKeyValue> KeyValues { get; set; }
        public DataSourceModel DataSource;

        [XmlIgnore]
        public ForgeTypeId UnitType
        {
            get => string.IsNullOrEmpty(UnitTypeId) ? null : new ForgeTypeId(UnitTypeId);
            set => UnitTypeId = value?.TypeId;
        }

        [XmlIgnore]
        public Type DataType
        {
            get { if (_dataType == null) SetDataType(); return _dataType; }
            set { _dataType = value; DataTypeName = value?.FullName; }
        }

        /// <summary>Resolves DataType from DataTypeName (text when none is named).</summary>
        public void SetDataType()
        {
            if (string.IsNullOrEmpty(DataTypeName)) { _dataType = typeof(string); return; }
            _dataType = Type.GetType(DataTypeName) ?? typeof(DataGridViewCell).Assembly.GetType(DataTypeName) ?? typeof(string);
        }

        /// <summary>The value as the grid shows it: a bool for a check box, else the text.</summary>
        public object GetGridValue()
        {
            if (DataType == typeof(bool))
                return bool.TryParse(ValueString, out var b) && b;
            if (KeyValues != null && KeyValues.Count > 0)
                return KeyValues.FirstOrDefault(k => k.Key == ValueString)?.Value ?? ValueString ?? "";
            return (object)ValueString ?? DBNull.Value;
        }

        /// <summary>Takes a value typed or picked in the grid.</summary>
        public void SetGridValue(object value)
        {
            var text = value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
            if (KeyValues != null && KeyValues.Count > 0)
                text = KeyValues.FirstOrDefault(k => k.Value == text)?.Key ?? text;
            ValueString = text;
        }

        /// <summary>Makes the cell a pick list of the key values' texts.</summary>
        public void SetDataSource(ref DataGridViewCell cell)
        {
            var combo = new DataGridViewComboBoxCell { FlatStyle = FlatStyle.Flat };
            foreach (var kv in KeyValues) combo.Items.Add(kv.Value);
            var current = cell.Value;
            cell = combo;
            if (current != null && !(current is DBNull) && combo.Items.Contains(current.ToString()))
                cell.Value = current.ToString();
            else if (combo.Items.Count > 0)
                cell.Value = combo.Items[0];
        }

        /// <summary>Makes the cell a pick list of the data source table's display names.</summary>
        public void SetDataSource1(ref DataGridViewCell cell)
        {
            var combo = new DataGridViewComboBoxCell { FlatStyle = FlatStyle.Flat };
            foreach (DataRow row in DataSource.DataTable.Rows) combo.Items.Add(row[DataSource.DisplayName]?.ToString() ?? "");
            var current = cell.Value?.ToString();
            cell = combo;
            if (!string.IsNullOrEmpty(current) && combo.Items.Contains(current))
                cell.Value = current;
        }

        /// <summary>Shows the rows picked from a data set; a click on the cell picks them.</summary>
        public void SetDataSource2(ref DataGridViewCell cell)
        {
            cell.Value = DataSource.ValueStrings_ToString();
            cell.ReadOnly = true;
        }

        /// <summary>The value behind a shown text: the data source's value, else the key value's key, else the text.</summary>
        public object GetValueObject(string shown)
        {
            if (DataSource?.DataTable != null) return DataSource.GetValue(shown);
            if (KeyValues != null && KeyValues.Count > 0) return KeyValues.FirstOrDefault(k => k.Value == shown)?.Key;
            return shown;
        }
    }
}
