using System.IO;
using System.Linq;

namespace MilaTix.Revit.Extentions.Utilities
{
    public static class InputOutputUtilities
    {
        public static bool DirectoryExists(string directory) => !string.IsNullOrEmpty(directory) && Directory.Exists(directory);

        /// <summary>Whether a text can be a file name (not empty, no characters a file name can't hold).</summary>
        public static bool ValidateFileName(string fileName) =>
            !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray()) < 0;

        /// <summary>Copies a file over the target (when the source is there).</summary>
        public static void CopyFile(string source, string target)
        {
            if (!File.Exists(source)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }

        public static void DeleteFile(string fileName)
        {
            if (File.Exists(fileName)) File.Delete(fileName);
        }
    }
}
