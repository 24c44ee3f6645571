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
            return (object)ValueString ?? DBNull.Value;
        }

        /// <summary>Takes a value typed or picked in the grid.</summary>
        public void SetGridValue(object value)
        {
            ValueString = value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Makes the cell a pick list showing the key values' texts; the cell's value is the key.</summary>
        public void SetDataSource(ref DataGridViewCell cell)
        {
            var combo = new DataGridViewComboBoxCell
            {
                FlatStyle = FlatStyle.Flat, DataSource = KeyValues.ToList(),
                ValueMember = nameof(RuleParameterKeyValue.Key), DisplayMember = nameof(RuleParameterKeyValue.Value),
            };
            var current = cell.Value?.ToString();
            cell = combo;
            cell.Value = KeyValues.Any(k => k.Key == current) ? current : KeyValues[0].Key;
        }

        /// <summary>Makes the cell a pick list of the data source table: its display names shown, its values kept.</summary>
        public void SetDataSource1(ref DataGridViewCell cell)
        {
            var combo = new DataGridViewComboBoxCell
            {
                FlatStyle = FlatStyle.Flat, DataSource = DataSource.DataTable, ValueMember = DataSource.ValueName, DisplayMember = DataSource.DisplayName,
            };
            var current = cell.Value;
            cell = combo;
            var value = current == null || current is DBNull ? null : DataSource.GetValue(current.ToString());
            cell.Value = value ?? (object)DBNull.Value;
        }

        /// <summary>Shows the rows picked from a data set; a click on the cell picks them.</summary>
        public void SetDataSource2(ref DataGridViewCell cell)
        {
            cell.Value = DataSource.ValueStrings_ToString();
            cell.ReadOnly = true;
        }

        /// <summary>The value behind a cell's value: the data source's row value, else the value itself.</summary>
        public object GetValueObject(string cellValue)
        {
            if (DataSource?.DataTable != null) return DataSource.GetValue(cellValue);
            return cellValue;
        }
    }
}
