using System.IO;
using System.Xml.Serialization;

namespace MilaTix.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads a whole item from an XML file; a missing file gives the default.
    /// </summary>
    public class XmlFullReader<T>
    {
        private readonly string _path;

        public XmlFullReader(string path)
        {
            _path = path;
        }

        public T Read()
        {
            if (!File.Exists(_path)) return default;
            using (var stream = File.OpenRead(_path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
