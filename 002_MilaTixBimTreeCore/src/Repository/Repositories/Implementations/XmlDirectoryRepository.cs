using System.Collections.Generic;
using System.IO;
using System.Linq;
using MilaTix.Repository.Configuration.Interfaces;
using MilaTix.Repository.Data.Factory.Implemantations;

namespace MilaTix.Repository.Repositories.Implementations
{
    /// <summary>
    /// Configurations kept in a folder, one XML file each, named after the configuration.
    /// </summary>
    public class XmlDirectoryRepository<T> where T : IConfiguration
    {
        private readonly XmlFullReaderFactory<T> _readerFactory;

        public string Path { get; }

        public XmlDirectoryRepository(string path, XmlFullReaderFactory<T> readerFactory)
        {
            Path = path;
            _readerFactory = readerFactory;
        }

        /// <summary>
        /// Every configuration in the folder, by file name; files that hold no <typeparamref name="T"/> are
        /// skipped. Empty when the folder does not exist.
        /// </summary>
        public List<T> GetAll()
        {
            if (!Directory.Exists(Path)) return new List<T>();
            return Directory.GetFiles(Path, "*.xml")
                .OrderBy(f => f)
                .Select(f => _readerFactory.Create(f).Read())
                .Where(c => c != null)
                .ToList();
        }

        public void Save(T configuration)
        {
            _readerFactory.Create(GetFileName(configuration)).Write(configuration);
        }

        public void Delete(T configuration)
        {
            var fileName = GetFileName(configuration);
            if (File.Exists(fileName)) File.Delete(fileName);
        }

        /// <summary>
        /// Characters a file name can't hold become "_".
        /// </summary>
        public string GetFileName(T configuration)
        {
            var name = new string(configuration.ConfigurationName
                .Select(c => System.IO.Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            return System.IO.Path.Combine(Path, name + ".xml");
        }
    }
}
