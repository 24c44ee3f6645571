using System.IO;
using MilaTix.Utilities.SerializationUtils;

namespace MilaTix.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes one whole object as one XML file.
    /// </summary>
    public class XmlFullReader<T>
    {
        public string Path { get; }

        public XmlFullReader(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Default when the file is missing or holds no <typeparamref name="T"/>.
        /// </summary>
        public T Read()
        {
            return Serializer.DeserializeXml(typeof(T), Path) is T item ? item : default(T);
        }

        /// <summary>
        /// Creates the file's folder when needed.
        /// </summary>
        public void Write(T item)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            Serializer.SerializeXml(item, Path);
        }
    }
}
