namespace MilaTix.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>The column names of the shared-parameter grid and the caption keys the column chooser shows for them.</summary>
    public static class SharedCreationManagerConstants
    {
        public const string column_Selected = "Selected";
        public const string column_FileName = "FileName";
        public const string column_Group = "Group";
        public const string column_ParameterName = "ParameterName";
        public const string column_ParameterType = "ParameterType";
        public const string column_ParameterGroup = "ParameterGroup";
        public const string column_IsInstance = "IsInstance";
        public const string column_ParameterUnits = "ParameterUnits";
        public const string column_ParameterValue = "ParameterValue";
        // Hidden columns: never offered in the column chooser.
        public const string column_GUID = "guid";
        public const string column_ParameterDefinition = "ParameterDefinition";
        public const string column_FilePath = "FilePath";
        public const string column_BuiltInUnits = "BuiltInUnits";
        public const string column_BuiltInType = "BuiltInType";
        public const string column_BuiltInStorageType = "BuiltInStorageType";

        /// <summary>The name a grid column is kept under in the saved column choice.</summary>
        public static string GetColumnName(string columnName) => columnName;

        /// <summary>The localization key of a column's caption.</summary>
        public static string GetGlobalCaptionName(string columnName) =>
            columnName == column_ParameterUnits || columnName == column_ParameterValue ? "columnHeader" + columnName : "globalCaption" + columnName;
    }
}
