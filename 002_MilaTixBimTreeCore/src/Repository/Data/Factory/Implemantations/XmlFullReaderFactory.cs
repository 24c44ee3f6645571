/*
 * Makes one XML reader-writer per file path, one for each file read or written.
 */
using MilaTix.Repository.Data.Xml.Implemantations;

namespace MilaTix.Repository.Data.Factory.Implemantations
{
    public class XmlFullReaderFactory<T>
    {
        public XmlFullReader<T> Create(string path)
        {
            return new XmlFullReader<T>(path);
        }
    }
}
