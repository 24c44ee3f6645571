// The running component's settings, kept in the application domain's data so that every part of the add-in reads
// the same values: language, product folder, the component's name and display name, and the help it opens.
using System;

namespace MilaTix.Utilities.AppDomainUtils
{
    public class ConfigAppDomain
    {
        internal const string LanguageKey = "PelreLiaRevitBidExtentionsSV41.Language";
        internal const string ProductFolderKey = "PelreLiaRevitBidExtentionsSV41.ProductFolder";
        internal const string HelpUrlKey = "PelreLiaRevitBidExtentionsSV41.HelpUrl";
        internal const string ComponentNameKey = "PelreLiaRevitBidExtentionsSV41.ComponentName";
        internal const string ComponentDisplayNameKey = "PelreLiaRevitBidExtentionsSV41.ComponentDisplayName";

        public static void SetValue(string key, object value)
        {
            AppDomain.CurrentDomain.SetData(key, value);
        }

        public static T GetValue<T>(string key)
        {
            var value = AppDomain.CurrentDomain.GetData(key);
            return value is T t ? t : default(T);
        }

        public static T GetValue<T>(string key, T defaultValue) => AppDomain.CurrentDomain.GetData(key) is T value ? value : defaultValue;

        public static string GetValue(string key, string defaultValue)
        {
            var value = GetValue<string>(key);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static void InitAppDomain(string language, string productFolder, string componentTitle)
        {
            SetValue(LanguageKey, language);
            SetValue(ProductFolderKey, productFolder);
            SetValue(ComponentNameKey, componentTitle);
            SetValue(ComponentDisplayNameKey, componentTitle);
        }

        public static string GetHelpUrl(string topic)
        {
            var url = GetValue(HelpUrlKey, "");
            return string.IsNullOrEmpty(url) ? "" : url + topic;
        }

        public static string GetComponentName() => GetValue(ComponentNameKey, "MilaTix");

        /// <summary>Whether the running component is the wood framing, CLT or smart documentation one (by its name).</summary>
        public static bool IsWoodFramingCltOrSmartDocumentation()
        {
            string name = GetComponentName();
            return name.Contains("WoodFraming") || name.Contains("Clt") || name.Contains("CLT") || name.Contains("SmartDocumentation");
        }

        public static string GetComponentDisplayName() => GetValue(ComponentDisplayNameKey, GetComponentName());

        /// <summary>Opens the component's help page, when one is set for the session.</summary>
        public static void ShowHelp()
        {
            var url = GetHelpUrl("");
            if (!string.IsNullOrEmpty(url)) Ac.Gui.Controls.HttpLinkLauncher.OpenLink(url);
        }
    }
}
