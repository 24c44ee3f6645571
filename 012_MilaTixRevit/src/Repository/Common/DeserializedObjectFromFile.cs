namespace MilaTix.Repository.Common
{
    /// <summary>
    /// A configuration together with the file it was read from (null when it has none).
    /// </summary>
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
