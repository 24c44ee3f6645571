using System.IO;
using System.Xml.Serialization;
using MilaTix.Common.DTO;
using MilaTix.Repository.Repositories.Interfaces;

namespace MilaTix.CommonControls.Services
{
    /// <summary>
    /// Keeps the choice of a configuration folder in a settings file ("ConfigPaths.xml") inside a settings
    /// directory. Until a choice is stored, the initial personal path is the active one.
    /// </summary>
    public class ConfigurePathsController
    {
        private const string SettingsFileName = "ConfigPaths.xml";
        private string _directoryPath = "";
        private string _initialPersonalPath = "";

        private ConfigurePathsController()
        {
        }

        public static ConfigurePathsController Create()
        {
            return new ConfigurePathsController();
        }

        public ConfigurePathsController SetDirectoryPath(string directoryPath)
        {
            _directoryPath = directoryPath ?? "";
            return this;
        }

        public ConfigurePathsController SetInitialPersonalPath(string initialPersonalPath)
        {
            _initialPersonalPath = initialPersonalPath ?? "";
            return this;
        }

        /// <summary>The stored choice; without a settings directory there is none, and the initial path is the active one.</summary>
        public IRepository<ConfigPaths> ConstructRepository()
        {
            return new ConfigPathsRepository(string.IsNullOrEmpty(_directoryPath) ? null : Path.Combine(_directoryPath, SettingsFileName), _initialPersonalPath);
        }

        public ConfigPaths GetSettings()
        {
            return ConstructRepository().Load();
        }

        public void SaveSettings(ConfigPaths settings)
        {
            ConstructRepository().Save(settings);
        }

        /// <summary>The folder in use: the stored one, else the initial personal path.</summary>
        public string GetActiveLocation()
        {
            return GetSettings().Path;
        }

        /// <summary>Creates the chosen folder when it does not exist yet.</summary>
        public static void CreateIfNotExists(ConfigPaths settings)
        {
            if (!string.IsNullOrWhiteSpace(settings?.Path) && !Directory.Exists(settings.Path))
            {
                Directory.CreateDirectory(settings.Path);
            }
        }

        private class ConfigPathsRepository : IRepository<ConfigPaths>
        {
            private readonly string _file;
            private readonly string _initialPath;

            public ConfigPathsRepository(string file, string initialPath)
            {
                _file = file;
                _initialPath = initialPath;
            }

            public ConfigPaths Load()
            {
                if (_file != null && File.Exists(_file))
                {
                    try
                    {
                        using (var stream = File.OpenRead(_file))
                        {
                            var stored = (ConfigPaths)new XmlSerializer(typeof(ConfigPaths)).Deserialize(stream);
                            if (!string.IsNullOrWhiteSpace(stored?.Path)) return stored;
                        }
                    }
                    catch (System.InvalidOperationException)
                    {
                        // an unreadable file counts as no stored choice
                    }
                }
                return new ConfigPaths { Path = _initialPath };
            }

            public void Save(ConfigPaths item)
            {
                if (_file == null) throw new System.InvalidOperationException("No settings directory is set to keep the choice in.");
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                using (var stream = File.Create(_file))
                {
                    new XmlSerializer(typeof(ConfigPaths)).Serialize(stream, item);
                }
            }
        }
    }
}
