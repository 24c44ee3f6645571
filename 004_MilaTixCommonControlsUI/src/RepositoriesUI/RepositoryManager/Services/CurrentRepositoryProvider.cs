using System.Collections.Generic;
using System.IO;
using System.Linq;
using MilaTix.Repository.Configuration;
using MilaTix.Repository.Configuration.Interfaces;
using MilaTix.Repository.Data.Factory.Implemantations;
using MilaTix.Repository.Data.Factory.Interfaces;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Repository.Repositories.Interfaces;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Which configuration of a folder is current. The choice is kept by GUID in the folder's
    /// "CurrentRepository.current" file, so it survives renames.
    /// </summary>
    public class CurrentRepositoryProvider<T> where T : IConfiguration
    {
        public const string CurrentRepositoryFileName = "CurrentRepository.current";

        private readonly XmlDirectoryRepository<T> _directoryRepository;
        private readonly IRepository<CurrentRepository> _currentRepository;

        public CurrentRepositoryProvider(XmlDirectoryRepository<T> directoryRepository, XmlRepositoryFullReaderFactory<CurrentRepository> currentRepositoryFactory)
        {
            _directoryRepository = directoryRepository;
            _currentRepository = currentRepositoryFactory.Create(Path.Combine(directoryRepository.Path, CurrentRepositoryFileName));
        }

        /// <summary>
        /// The stored configuration chosen last, else the first stored one; with none stored, the first default
        /// (not saved here).
        /// </summary>
        public T GetCurrentRepository(IFactory<List<T>> defaultsFactory)
        {
            var configurations = _directoryRepository.GetAll();
            if (configurations.Count == 0)
            {
                configurations = defaultsFactory.Construct();
            }
            return Select(configurations);
        }

        /// <summary>
        /// The configuration chosen last among these, else the first.
        /// </summary>
        public T Select(IList<T> configurations)
        {
            var guid = _currentRepository.Load()?.GUID;
            return configurations.Where(c => c.GUID == guid).DefaultIfEmpty(configurations.FirstOrDefault()).First();
        }

        public void SetCurrent(T configuration)
        {
            _currentRepository.Save(new CurrentRepository { GUID = configuration.GUID });
        }
    }
}
