using System;
using System.IO;
using MilaTix.Utilities.SerializationUtils;

namespace MilaTix.Utilities.AppDomainUtils
{
    /// <summary>
    /// The tools' settings folder and the XML files in it. The folder is the application-domain setting
    /// "ApplicationData_ConfigsRootPath" when the start-up has set it, else "Tools 4 Revit" in the user's
    /// application data.
    /// </summary>
    public static class ApplicationData
    {
        public const string ConfigsRootPathKey = "ApplicationData_ConfigsRootPath";

        public static string GetApplicationDataAndToolFolder()
        {
            return ConfigAppDomain.GetValue<string>(ConfigsRootPathKey, null)
                   ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tools 4 Revit");
        }

        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExists)
        {
            var folder = Path.Combine(GetApplicationDataAndToolFolder(), folderName);
            if (createIfNotExists) Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The full name of a settings file: a bare name is placed in the settings folder, a full path is kept.
        /// </summary>
        public static string GetFileName(string fileName, bool createFolder)
        {
            var fullName = Path.Combine(GetApplicationDataAndToolFolder(), fileName);
            if (createFolder) Directory.CreateDirectory(Path.GetDirectoryName(fullName));
            return fullName;
        }

        /// <summary>
        /// Null when the file is missing or does not hold a <paramref name="type"/>.
        /// </summary>
        public static object DeserializeXml(Type type, string fileName)
        {
            return Serializer.DeserializeXml(type, fileName);
        }

        public static void SerializeXml(object item, string fileName)
        {
            Serializer.SerializeXml(item, fileName);
        }
    }
}
