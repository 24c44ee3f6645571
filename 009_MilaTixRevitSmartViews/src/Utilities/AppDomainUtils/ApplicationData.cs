// The component's own settings folder (under the user's application data, or the folder set as
// "ApplicationData_ConfigsRootPath"): settings files are named relative to it and read and written as XML.
using System;
using System.IO;
using System.Xml.Serialization;

namespace MilaTix.Utilities.AppDomainUtils
{
    public static class ApplicationData
    {
        public enum FileExistsAction { None, OverWrite, IncrementFileName }

        /// <summary>
        /// The component's folder under the user's application data: product folder, then component display name.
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

        /// <summary>Where settings files go: the configured root ("ApplicationData_ConfigsRootPath"), else the component's folder.</summary>
        private static string Root
        {
            get
            {
                var root = ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", null) ?? GetApplicationDataAndToolFolder();
                Directory.CreateDirectory(root);
                return root;
            }
        }

        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExists)
        {
            var folder = Path.Combine(Root, folderName);
            if (createIfNotExists) Directory.CreateDirectory(folder);
            return folder;
        }

        public static string GetFileName(string fileName)
        {
            var path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(Root, fileName);
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            return path;
        }

        /// <summary>With mustExist, null when the file is not there.</summary>
        public static string GetFileName(string fileName, bool mustExist)
        {
            var path = GetFileName(fileName);
            return mustExist && !File.Exists(path) ? null : path;
        }

        /// <summary>The path for a file about to be written: overwritten, or given the first free "name (n)".</summary>
        public static string GetFileName(string fileName, FileExistsAction action)
        {
            var path = GetFileName(fileName);
            if (!File.Exists(path)) return path;
            switch (action)
            {
                case FileExistsAction.OverWrite:
                    File.Delete(path);
                    return path;
                case FileExistsAction.IncrementFileName:
                    var stem = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
                    var ext = Path.GetExtension(path);
                    for (int i = 1; ; i++)
                        if (!File.Exists($"{stem} ({i}){ext}")) return $"{stem} ({i}){ext}";
                default:
                    return path;
            }
        }

        public static string GetFilePath(string fileName) => GetFileName(fileName);

        public static void DeleteFile(string fileName)
        {
            var path = GetFileName(fileName);
            if (File.Exists(path)) File.Delete(path);
        }

        public static void SerializeXml(object data, string fileName)
        {
            using (var writer = new StreamWriter(GetFileName(fileName)))
                new XmlSerializer(data.GetType()).Serialize(writer, data);
        }

        /// <summary>The object read from a settings file, or null when the file is missing.</summary>
        public static object DeserializeXml(Type type, string fileName) => DeserializeXmlFromPath(type, GetFileName(fileName), false);

        /// <summary>The object read from a file; null when it is missing or (unless throwErrors) unreadable.</summary>
        public static object DeserializeXmlFromPath(Type type, string path, bool throwErrors)
        {
            if (!File.Exists(path)) return null;
            try
            {
                using (var reader = new StreamReader(path))
                    return new XmlSerializer(type).Deserialize(reader);
            }
            catch (Exception) when (!throwErrors)
            {
                return null;
            }
        }
    }
}
