namespace MilaTix.Common.DTO
{
    /// <summary>
    /// A stored choice of configuration folder: the folder the tool reads and writes its configurations in.
    /// </summary>
    public class ConfigPaths
    {
        public string Path { get; set; } = "";

        public void SetPath(string path)
        {
            Path = path;
        }
    }
}
