using MilaTix.Repository.Data.Xml.Implemantations;
using MilaTix.Repository.Repositories.Interfaces;

namespace MilaTix.Repository.Repositories.Implementations
{
    /// <summary>
    /// One item kept in one XML file.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T>
    {
        private readonly XmlFullReader<T> _reader;

        public XmlFileRepository(XmlFullReader<T> reader)
        {
            _reader = reader;
        }

        public static XmlFileRepository<T> Create(string path)
        {
            return new XmlFileRepository<T>(new XmlFullReader<T>(path));
        }

        public T Load()
        {
            return _reader.Read();
        }

        public void Save(T item)
        {
            _reader.Write(item);
        }
    }
}
