using System;
using System.IO;

namespace MilaTix.Utilities.AppDomainUtils
{
    public static class ApplicationData
    {
        /// <summary>
        /// The user's application-data folder of the product and tool, with the given subfolder:
        /// %APPDATA%\&lt;product&gt;\&lt;tool&gt;\&lt;subFolder&gt;. Created on request.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string subFolder = "", bool create = false)
        {
            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                ConfigAppDomain.GetValue(ConfigAppDomain.ProductFolderKey, ""),
                ConfigAppDomain.GetComponentDisplayName(),
                subFolder ?? "");
            if (create && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
