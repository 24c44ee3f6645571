/*
 * Stores named configurations as XML files in one folder, one file per configuration, with the
 * file name built from its Name plus ".xml". Save creates the folder if needed and overwrites any
 * file with the same name. Get reads and deserializes every file, Get(name) reads one file and
 * wraps the result in a Maybe, and Delete removes a file if it exists. Read turns deserialization
 * failures into null, which both Get overloads use to skip a file or report it as missing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// A configuration stored in its own file, named after it.
    /// </summary>
    public interface INamedConfiguration
    {
        string Name { get; }
    }

    /// <summary>
    /// Keeps configurations as XML files "&lt;name&gt;.xml" in one folder.
    /// </summary>
    public class ConfigurationFileRepository<T> where T : class, INamedConfiguration
    {
        private readonly string _folder;

        public ConfigurationFileRepository(string folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// The name goes straight into the path; for example, Name "Beams" in folder F gives
        /// F\Beams.xml. Two configurations with the same Name share one file.
        /// </summary>
        private string PathOf(string name) => Path.Combine(_folder, name + ".xml");

        /// <summary>
        /// Every stored configuration, by file name; unreadable files are skipped.
        /// </summary>
        public List<T> Get()
        {
            // A missing folder reads as an empty list instead of throwing.
            if (!Directory.Exists(_folder)) return new List<T>();
            // Sorting by full path within one folder gives file-name order.
            return Directory.GetFiles(_folder, "*.xml").OrderBy(f => f)
                .Select(f => Read(f)).Where(c => c != null).ToList();
        }

        public Maybe<T> Get(string name)
        {
            var path = PathOf(name);
            return new Maybe<T>(File.Exists(path) ? Read(path) : null);
        }

        public void Save(T configuration)
        {
            Directory.CreateDirectory(_folder);
            // StreamWriter truncates an existing file, so saving under an existing name replaces
            // that configuration.
            using (var w = new StreamWriter(PathOf(configuration.Name)))
                new XmlSerializer(typeof(T)).Serialize(w, configuration);
        }

        public void Delete(string name)
        {
            var path = PathOf(name);
            if (File.Exists(path)) File.Delete(path);
        }

        private static T Read(string path)
        {
            // Only InvalidOperationException is caught, which XmlSerializer raises for malformed
            // or mismatched XML; I/O errors still propagate to the caller.
            try
            {
                using (var r = new StreamReader(path))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(r);
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// A value that may be missing.
    /// </summary>
    public class Maybe<T> where T : class
    {
        public Maybe(T value)
        {
            Value = value;
        }

        public T Value { get; }
        /// <summary>
        /// HasValue is a plain null check, so a Maybe built from null, or from an unreadable file,
        /// is the empty case, and Do then skips its action.
        /// </summary>
        public bool HasValue => Value != null;

        public void Do(System.Action<T> action)
        {
            if (HasValue) action(Value);
        }
    }
}
