namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>The add-in's texts by key.</summary>
    public static class TranslationUtilities
    {
        public static string GetMessageText(string key) => Ac.Mui.Localization.GetString(key);

        /// <summary>The text of the key; the default when there is none.</summary>
        public static string GetText(string key, string defaultText) => Ac.Mui.Localization.GetString(key, defaultText);
    }
}
