/*
 * Pairs a configuration with the path of the file it was read from; the path is null for unsaved
 * entries.
 */
namespace MilaTix.Repository.Common
{
    /// <summary>A configuration read from its file.</summary>
    public class DeserializedObjectFromFile<T>
    {
        public DeserializedObjectFromFile(T item, string filePath)
        {
            Item = item;
            FilePath = filePath;
        }

        public T Item { get; }
        public string FilePath { get; }
    }
}
