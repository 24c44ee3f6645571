namespace MilaTix.Repository.Configuration
{
    /// <summary>
    /// Which configuration of a folder is the current one, by its GUID.
    /// </summary>
    public class CurrentRepository
    {
        public string GUID { get; set; }
    }
}
