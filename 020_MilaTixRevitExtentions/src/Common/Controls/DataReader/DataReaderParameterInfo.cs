namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>What a data-reader source tells of one of its columns (the parameter the column fills).</summary>
    public class DataReaderParameterInfo
    {
        public string Name { get; set; }
        public string ToolTip { get; set; }
    }
}
