using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Repository.Repositories.Interfaces;

namespace MilaTix.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Makes the repository of one XML file.
    /// </summary>
    public class XmlRepositoryFullReaderFactory<T>
    {
        public IRepository<T> Create(string path)
        {
            return XmlFileRepository<T>.Create(path);
        }
    }
}
