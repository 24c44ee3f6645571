using System;
using System.IO;

namespace MilaTix.Utilities.AppDomainUtils
{
    /// <summary>
    /// Files of the tool in the user's application-data folder, under the component's display name.
    /// </summary>
    public static class ApplicationData
    {
        private const string ComponentDisplayNameKey = "PelreLiaRevitBidExtentionsSV41.ComponentDisplayName";

        public static string GetApplicationDataAndToolFolder()
        {
            var component = AppDomain.CurrentDomain.GetData(ComponentDisplayNameKey) as string ?? "";
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), component);
        }

        /// <summary>The full path of a file in the tool's folder; createFolder makes the folder exist.</summary>
        public static string GetFileName(string fileName, bool createFolder)
        {
            var folder = GetApplicationDataAndToolFolder();
            if (createFolder) Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }
    }
}
