using System.IO;

namespace MilaTix.Repository.Configuration
{
    /// <summary>The name of the configuration used by default, kept in a file of the configurations folder.</summary>
    public class DefaultConfigurationNameProvider
    {
        private readonly string _file;

        public DefaultConfigurationNameProvider(string file)
        {
            _file = file;
            ConfigurationName = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
        }

        public string ConfigurationName { get; set; }

        public void Persist()
        {
            File.WriteAllText(_file, ConfigurationName ?? "");
        }
    }
}
