using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MilaTix.Repository.Common;
using MilaTix.Repository.Configuration;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace MilaTix.Repository.Repositories.Implementations
{
    /// <summary>
    /// The configurations of a tool: one XML file each in the folder GetPath gives; the default one is named in
    /// "DefaultConfiguration.txt" there.
    /// </summary>
    public abstract class GenericRepository<T> where T : class, IWorkShopmanager
    {
        private readonly bool _includeSubfolders;

        protected GenericRepository(bool includeSubfolders)
        {
            _includeSubfolders = includeSubfolders;
        }

        public List<DeserializedObjectFromFile<T>> Configurations { get; private set; } = new List<DeserializedObjectFromFile<T>>();

        public abstract string GetPath();

        public DefaultConfigurationNameProvider DefaultConfigInfo =>
            new DefaultConfigurationNameProvider(Path.Combine(GetPath(), "DefaultConfiguration.txt"));

        public void Init()
        {
            ReLoad();
        }

        /// <summary>Reads the configurations again; files that are not configurations are passed over.</summary>
        public void ReLoad()
        {
            var list = new List<DeserializedObjectFromFile<T>>();
            var folder = GetPath();
            if (Directory.Exists(folder))
            {
                var serializer = new XmlSerializer(typeof(T));
                foreach (var file in Directory.GetFiles(folder, "*.xml", _includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).OrderBy(f => f))
                {
                    try
                    {
                        using (var stream = File.OpenRead(file))
                        {
                            if (serializer.Deserialize(stream) is T item) list.Add(new DeserializedObjectFromFile<T>(item, file));
                        }
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
            Configurations = list;
        }

        /// <summary>The configuration of that name; null when there is none.</summary>
        public T GetConfiguration(string name)
        {
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
        }

        /// <summary>The default configuration: the one named as default, else the first.</summary>
        public T GetDefaultConfiggg()
        {
            return GetConfiguration(DefaultConfigInfo.ConfigurationName) ?? Configurations.FirstOrDefault()?.Item;
        }

        /// <summary>Stores a copy of the configuration (with its edits) under the name and a new id; null when the name is blank or taken.</summary>
        public T SaveAs(T configuration, string name)
        {
            if (!IsFreeName(name)) return null;
            var serializer = new XmlSerializer(typeof(T));
            var text = new StringWriter();
            serializer.Serialize(text, configuration);
            var copy = (T)serializer.Deserialize(new StringReader(text.ToString()));
            copy.ConfigurationName = name;
            copy.GUID = Guid.NewGuid().ToString().ToUpperInvariant();
            copy.Persist(GetPath());
            Configurations.Add(new DeserializedObjectFromFile<T>(copy, null));
            return copy;
        }

        /// <summary>Renames the configuration in its file (the default one stays the default); false when the name is blank or taken.</summary>
        public bool Rename(T configuration, string name)
        {
            if (!IsFreeName(name)) return false;
            var defaultInfo = DefaultConfigInfo;
            if (defaultInfo.ConfigurationName == configuration.ConfigurationName)
            {
                defaultInfo.ConfigurationName = name;
                defaultInfo.Persist();
            }
            configuration.ConfigurationName = name;
            configuration.Persist(GetPath());
            return true;
        }

        /// <summary>Removes the configuration and its file (the one it was read from, else "&lt;GUID&gt;.xml", where Persist writes it).</summary>
        public void Delete(T configuration)
        {
            var entry = Configurations.FirstOrDefault(x => x.Item == configuration);
            File.Delete(entry?.FilePath ?? Path.Combine(GetPath(), configuration.GUID + ".xml"));
            Configurations.Remove(entry);
        }

        private bool IsFreeName(string name) =>
            !string.IsNullOrWhiteSpace(name) && !Configurations.Any(x => string.Equals(x.Item.ConfigurationName, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds a configuration not yet in the list; false when one with its id is there.</summary>
        public bool InsertToConfigurationsPartOrSheathing(T configuration)
        {
            if (Configurations.Any(x => x.Item.GUID == configuration.GUID)) return false;
            Configurations.Add(new DeserializedObjectFromFile<T>(configuration, null));
            return true;
        }
    }
}
