using System;
using System.IO;
using System.Xml.Serialization;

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

        /// <summary>A folder in the tool's folder (created on request).</summary>
        public static string GetFolderInApplicationDataAndToolFolder(string folder, bool create)
        {
            return GetApplicationDataAndToolFolder(folder, create);
        }

        /// <summary>The path of a settings file in the tool's folder; the folder is created on request.</summary>
        public static string GetFileName(string fileName, bool createFolder)
        {
            return Path.Combine(GetApplicationDataAndToolFolder("", createFolder), fileName);
        }

        /// <summary>Writes the object as XML to the settings file of the tool's folder.</summary>
        public static void SerializeXml(object item, string fileName)
        {
            using (var stream = File.Create(GetFileName(fileName, true)))
            {
                new XmlSerializer(item.GetType()).Serialize(stream, item);
            }
        }

        /// <summary>Reads an object of the type from the settings file of the tool's folder.</summary>
        public static object DeserializeXml(Type type, string fileName)
        {
            using (var stream = File.OpenRead(GetFileName(fileName, false)))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }
    }
}
