using System;
using System.IO;
using System.Xml.Serialization;

namespace MilaTix.Utilities.SerializationUtils
{
    /// <summary>XML files read into objects and written from them, at full paths.</summary>
    public static class Serializer
    {
        public static void SerializeXml(object data, string fileName)
        {
            using (var writer = new StreamWriter(fileName))
                new XmlSerializer(data.GetType()).Serialize(writer, data);
        }

        /// <summary>The object read, or null when the file is missing or unreadable.</summary>
        public static object DeserializeXml(Type type, string fileName) => DeserializeXmlAndCatchExeption(type, fileName, out _);

        /// <summary>The object read, or null with the reason in exception (null for a missing file).</summary>
        public static object DeserializeXmlAndCatchExeption(Type type, string fileName, out Exception exception)
        {
            exception = null;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return null;
            try
            {
                using (var reader = new StreamReader(fileName))
                    return new XmlSerializer(type).Deserialize(reader);
            }
            catch (Exception e)
            {
                exception = e.InnerException ?? e;
                return null;
            }
        }
    }
}
