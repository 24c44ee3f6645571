using System.IO;
using System.Xml.Serialization;

namespace MilaTix.Utilities.SerializationUtils
{
    public static class Serializer
    {
        /// <summary>
        /// A deep copy made by writing the object to XML and reading it back.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(T source)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
