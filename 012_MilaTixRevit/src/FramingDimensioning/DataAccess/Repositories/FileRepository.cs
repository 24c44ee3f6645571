/*
 * Lists the base names of the files with one extension in a folder, sorted by name; a missing
 * folder gives an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The files of one extension in a folder, named without it.
    /// </summary>
    public class FileRepository
    {
        private readonly string _folder;
        private readonly string _extension;

        public FileRepository(string folder, string extension)
        {
            _folder = folder;
            _extension = extension;
        }

        public List<string> GetNames()
        {
            if (!Directory.Exists(_folder)) return new List<string>();
            // The pattern is "*" plus the extension; for example, ".xml" matches "Beams.xml" and
            // yields "Beams". Sorting happens after the extension is removed.
            return Directory.GetFiles(_folder, "*" + _extension).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList();
        }
    }
}
