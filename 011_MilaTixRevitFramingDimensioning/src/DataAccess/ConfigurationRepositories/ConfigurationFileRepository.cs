using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>Configurations kept one per XML file in a folder.</summary>
    public class ConfigurationFileRepository<T> where T : class
    {
        private readonly string _folder;

        public ConfigurationFileRepository(string folder)
        {
            _folder = folder;
        }

        /// <summary>The folder's configurations; files of another kind are passed over; a missing folder has none.</summary>
        public List<T> Get()
        {
            var result = new List<T>();
            if (string.IsNullOrEmpty(_folder) || !Directory.Exists(_folder)) return result;
            var serializer = new XmlSerializer(typeof(T));
            foreach (var file in Directory.GetFiles(_folder, "*.xml").OrderBy(f => f))
            {
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        if (serializer.Deserialize(stream) is T item) result.Add(item);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            return result;
        }
    }
}
