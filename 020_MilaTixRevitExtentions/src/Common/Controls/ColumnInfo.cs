/*
 * Holds a column name, a unit type name and units as three plain strings, which the second
 * constructor sets together.
 */
namespace MilaTix.Revit.Extentions.Common.Controls
{
    public class ColumnInfo
    {
        public string ColumnName;
        public string UnitTypeName;
        public string Units;

        public ColumnInfo() { }
        public ColumnInfo(string columnName, string unitTypeName, string units)
        {
            ColumnName = columnName;
            UnitTypeName = unitTypeName;
            Units = units;
        }
    }
}
