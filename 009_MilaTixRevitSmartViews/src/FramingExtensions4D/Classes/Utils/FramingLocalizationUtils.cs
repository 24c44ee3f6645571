namespace MilaTix.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingLocalizationUtils
    {
        /// <summary>The framing tools' text for the key, in the session's language.</summary>
        public static string GetString(string key)
        {
            return Ac.Mui.Localization.GetString(key);
        }
    }
}
