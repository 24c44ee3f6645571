namespace MilaTix.Revit.Extentions.Utilities
{
    public static class TranslationUtilities
    {
        /// <summary>The localized text of a message key.</summary>
        public static string GetMessageText(string key)
        {
            return Ac.Mui.Localization.GetString(key);
        }
    }
}
