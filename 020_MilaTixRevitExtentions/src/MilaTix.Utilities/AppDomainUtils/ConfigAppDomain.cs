// The running component's settings, kept in the application domain's data so that every part of the add-in reads
// the same values: the component's name and display name and the help it opens.
using System;
using System.Diagnostics;
using System.IO;

namespace MilaTix.Utilities.AppDomainUtils
{
    public static class ConfigAppDomain
    {
        private const string ComponentNameKey = "ConfigAppDomain.ComponentName";
        private const string ComponentDisplayNameKey = "ConfigAppDomain.ComponentDisplayName";
        private const string HelpUrlKey = "ConfigAppDomain.HelpUrl";

        public static string GetComponentName() => AppDomain.CurrentDomain.GetData(ComponentNameKey) as string ?? "MilaTix";

        public static string GetComponentDisplayName() =>
            AppDomain.CurrentDomain.GetData(ComponentDisplayNameKey) as string ?? GetComponentName();

        /// <summary>A setting of the running component, or the default when it was never set.</summary>
        public static string GetValue(string key, string defaultValue) => AppDomain.CurrentDomain.GetData(key) as string ?? defaultValue;

        public static void SetValue(string key, object value) => AppDomain.CurrentDomain.SetData(key, value);

        /// <summary>Opens the component's help file, when one is set and present on this machine.</summary>
        public static void ShowHelp()
        {
            var help = AppDomain.CurrentDomain.GetData(HelpUrlKey) as string;
            if (!string.IsNullOrEmpty(help) && File.Exists(help))
                Process.Start(help);
        }
    }
}
