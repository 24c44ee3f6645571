using Ac.Mui;

namespace MilaTix.Revit.Extentions.ElementsFilter
{
    /// <summary>The element filter's names: grouping levels (their text keys), table columns and settings files.</summary>
    public static class GlobalConstants
    {
        public const string Global_Functionality = "globalCaptionFunctionality";
        public const string Global_Category = "globalCaptionCategory";
        public const string Global_Family = "globalCaptionFamily";
        public const string Global_Type = "globalCaptionType";
        public const string Global_Level = "globalCaptionLevel";
        /// <summary>The grouping levels offered, in their default order.</summary>
        public static readonly string[] Global_Levels = { Global_Functionality, Global_Category, Global_Family, Global_Type, Global_Level };

        public const string Global_Id = "Id";
        public const string Global_Name = "Name";

        public static string Global_AllElements => Localization.GetString("globalCaptionAllElements");

        public const string File_FilterFile = "ElementFilter.xml";
        public const string File_ChosedCats = "ChosedCategories.xml";
    }
}
