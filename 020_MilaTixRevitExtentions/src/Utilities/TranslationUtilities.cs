namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>The add-in's texts by key.</summary>
    public static class TranslationUtilities
    {
        public static string GetMessageText(string key) => Ac.Mui.Localization.GetString(key);
    }
}
