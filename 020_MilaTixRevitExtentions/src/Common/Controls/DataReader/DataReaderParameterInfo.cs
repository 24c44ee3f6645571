using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>What a data-reader source tells of one of its columns (the parameter the column fills).</summary>
    public class DataReaderParameterInfo
    {
        public string Name { get; set; }
        public string ToolTip { get; set; }
        /// <summary>The value kind of the parameter the column makes (text for the text and Excel files).</summary>
        public ForgeTypeId parameterType { get; set; }
        /// <summary>For number columns: the spec (length, area...) and the display unit the numbers are in; null otherwise.</summary>
        public ForgeTypeId unitType { get; set; }
        public ForgeTypeId displayUnitType { get; set; }
    }
}
