/*
 * Writes objects to XML files and reads them back with XmlSerializer, and copies an object by a
 * round trip through memory. The two file readers differ only in failure: DeserializeXml returns
 * null on a missing file or bad content, while DeserializeXmlAndCatchExeption also hands the
 * caught exception back through its out parameter.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace MilaTix.Utilities.SerializationUtils
{
    /// <summary>
    /// Objects to and from XML files (XmlSerializer).
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Writes the whole file anew; its folder must exist.
        /// </summary>
        public static void SerializeXml(object item, string fileName)
        {
            // Built from the runtime type, so a derived object writes its own members; a null item
            // throws here.
            var serializer = new XmlSerializer(item.GetType());
            // FileMode.Create truncates an existing file, so no tail of a longer earlier file is
            // left behind.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, item);
            }
        }

        /// <summary>
        /// Null when the file is missing or does not hold a <paramref name="type"/>.
        /// </summary>
        public static object DeserializeXml(Type type, string fileName)
        {
            if (!File.Exists(fileName)) return null;
            try
            {
                using (var stream = File.OpenRead(fileName))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer reports bad content as InvalidOperationException; other failures,
                // such as a denied access, still propagate.
                return null;
            }
        }

        /// <summary>
        /// The copy holds only what XmlSerializer writes: public read/write members.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(T source)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                // Rewinds to the start so Deserialize reads what was just written instead of
                // starting at the end.
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }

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
                // XmlSerializer wraps the underlying cause in an InvalidOperationException, so the
                // inner exception is returned when there is one.
                exception = e.InnerException ?? e;
                return null;
            }
        }
    }
}
