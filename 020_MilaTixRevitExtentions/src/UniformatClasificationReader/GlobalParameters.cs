namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    public static class GlobalParameters
    {
        /// <summary>The column of a classification table with the entry's code.</summary>
        public const string Column_Code = "Code";
        /// <summary>The column with "code - title" when the classification is shown flat.</summary>
        public const string Column_Title = "Title";
        /// <summary>The column with the name of the entry's category.</summary>
        public const string Column_Category = "Category";
        /// <summary>The category-filter choice that shows every entry.</summary>
        public const string All_CategoryName = "All";
        /// <summary>The Uniformat classification file in the library folder (code, title, level, category id per line, tab-separated).</summary>
        public const string File_uniformatClassification = "UniformatClassification.txt";
        /// <summary>The OmniClass classification file in the library folder (same layout as the Uniformat file).</summary>
        public const string File_omniClassClassification = "OmniClassClassification.txt";
        /// <summary>The CCS space-function classification in the library folder (XML).</summary>
        public const string File_CCSSpaceFunctionClassification = "CCSSpaceFunctionClassification.xml";
        /// <summary>The library copy of the CCS classification downloaded from the web service, and the temporary file used when it cannot be saved.</summary>
        public const string File_CunecoClassificationFileName = "CunecoCCSSpaceFunctionClassification.xml";
        public const string File_CunecoClassificationFileNameTMP = "CunecoCCSSpaceFunctionClassification.tmp.xml";
        // The columns of the CCS classification table.
        public const string column_CCSMainClassCode = "MainClassCode";
        public const string column_CCSSpaceClassCode = "SpaceClassCode";
        public const string column_CCSSpaceMainClassDescription = "MainClassDescription";
        public const string column_CCSSpaceClassDescription = "SpaceClassDescription";
        public const string column_CCSClassCodeAndDescription = "ClassCodeAndDescription";
        public const string column_CCSSubClassCodeAndDescription = "SubClassCodeAndDescription";
        public const string column_ID = "ID";
        public const string column_GUID = "GUID";

        /// <summary>The column title of a level of a hierarchical classification, e.g. "Level 2".</summary>
        public static string GetLevelNameTitle(string levelTitle, int level) =>
            (string.IsNullOrEmpty(levelTitle) ? "Level" : levelTitle) + " " + level;
    }
}
