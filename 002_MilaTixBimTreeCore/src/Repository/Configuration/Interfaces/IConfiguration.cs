namespace MilaTix.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A named, stored configuration; its GUID stays the same when it is renamed.
    /// </summary>
    public interface IConfiguration
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
    }
}
