using System.Collections.Generic;
using System.IO;
using System.Linq;
using MilaTix.Repository.Data.Factory.Implemantations;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// The configurations stored in a folder, one XML file each; files that hold no <typeparamref name="T"/> are
    /// skipped.
    /// </summary>
    public class AvailableConfigsProvider<T>
    {
        private readonly string _path;
        private readonly XmlRepositoryFullReaderFactory<T> _repositoryFactory;
        private readonly bool _createFolder;

        public AvailableConfigsProvider(string path, XmlRepositoryFullReaderFactory<T> repositoryFactory, bool createFolder)
        {
            _path = path;
            _repositoryFactory = repositoryFactory;
            _createFolder = createFolder;
        }

        public List<T> Provide()
        {
            if (_createFolder) Directory.CreateDirectory(_path);
            if (!Directory.Exists(_path)) return new List<T>();
            return Directory.GetFiles(_path, "*.xml")
                .OrderBy(f => f)
                .Select(f => _repositoryFactory.Create(f).Load())
                .Where(c => c != null)
                .ToList();
        }
    }
}
