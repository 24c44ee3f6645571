using System;

namespace MilaTix.Utilities.AppDomainUtils
{
    /// <summary>
    /// Settings shared by all the program's tools in the host process, kept as data of the application domain.
    /// </summary>
    public class ConfigAppDomain
    {
        public static void SetValue(string key, object value)
        {
            AppDomain.CurrentDomain.SetData(key, value);
        }

        public static T GetValue<T>(string key, T defaultValue)
        {
            return AppDomain.CurrentDomain.GetData(key) is T value ? value : defaultValue;
        }
    }
}
