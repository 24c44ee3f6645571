/*
 * Loading goes through XmlFullReader, which gives the default when the file is missing or holds no
 * T. Saving serializes straight to the file.
 */
using System.IO;
using System.Xml.Serialization;
using MilaTix.Repository.Data.Xml.Implemantations;
using MilaTix.Repository.Repositories.Interfaces;

namespace MilaTix.Repository.Repositories.Implementations
{
    /// <summary>
    /// Keeps one item in one XML file.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T>
    {
        private readonly string _path;
        private readonly XmlFullReader<T> _reader;

        private XmlFileRepository(string path)
        {
            _path = path;
            _reader = new XmlFullReader<T>(path);
        }

        public static XmlFileRepository<T> Create(string path) => new XmlFileRepository<T>(path);

        public T Load() => _reader.Read();

        public void Save(T item)
        {
            var folder = Path.GetDirectoryName(_path);
            // A bare file name has no folder part, so a folder is created only when the path names
            // one.
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            // File.Create truncates an existing file, so the old content is replaced entirely.
            using (var stream = File.Create(_path))
                new XmlSerializer(typeof(T)).Serialize(stream, item);
        }
    }
}
