namespace MilaTix.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>Column names the data reader gives a meaning to.</summary>
    public static class DataReaderGlobalParameters
    {
        /// <summary>The hidden column keying each row read (lower case: callers compare it lowered).</summary>
        public const string columnName_Guid = "guid";
        /// <summary>Columns whose name contains it hold element ids: shown read-only.</summary>
        public const string header_ID = "ID";
    }

    /// <summary>The data reader's settings files (in the application data folder).</summary>
    public static class GlobalParametersDataReader
    {
        public const string XML_DataReaderSelectedParameters_DataFile = "DataReaderSelectedParameters.xml";
        public const string XML_ReadDataConfigureFilter_DataFile = "DataReaderConfigureFilter.xml";
    }
}
