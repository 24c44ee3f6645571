using System;

namespace MilaTix.Utilities.AppDomainUtils
{
    /// <summary>
    /// Session settings kept as application-domain data, so every part of the add-in loaded in the host reads the
    /// same values.
    /// </summary>
    public class ConfigAppDomain
    {
        internal const string LanguageKey = "PelreLiaRevitBidExtentionsSV41.Language";
        internal const string ProductFolderKey = "PelreLiaRevitBidExtentionsSV41.ProductFolder";
        internal const string HelpUrlKey = "PelreLiaRevitBidExtentionsSV41.HelpUrl";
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

        /// <summary>The value under the key, or the default when none is set or it is empty.</summary>
        public static string GetValue(string key, string defaultValue)
        {
            var value = GetValue<string>(key);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>Starts the session's settings: its language, product folder and the component's name.</summary>
        public static void InitAppDomain(string language, string productFolder, string componentTitle)
        {
            SetValue(LanguageKey, language);
            SetValue(ProductFolderKey, productFolder);
            SetValue(ComponentDisplayNameKey, componentTitle);
        }

        /// <summary>The component's help page for the topic; empty when no help page is set for the session.</summary>
        public static string GetHelpUrl(string topic)
        {
            var url = GetValue(HelpUrlKey, "");
            return string.IsNullOrEmpty(url) ? "" : url + topic;
        }

        /// <summary>Opens the component's help page, when one is set for the session.</summary>
        public static void ShowHelp()
        {
            var url = GetHelpUrl("");
            if (!string.IsNullOrEmpty(url)) Ac.Gui.Controls.HttpLinkLauncher.OpenLink(url);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue(ComponentDisplayNameKey, "");
        }
    }
}
