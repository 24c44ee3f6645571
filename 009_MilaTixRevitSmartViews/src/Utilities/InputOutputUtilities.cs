using System.Linq;
using System.IO;

namespace MilaTix.Utilities
{
    public static class InputOutputUtilities
    {
        /// <summary>Moves a folder with everything in it; the target's parent is created when missing.</summary>
        public static void MoveDirectory(string sourcePath, string targetPath)
        {
            var parent = Path.GetDirectoryName(targetPath);
            if (!string.IsNullOrEmpty(parent)) Directory.CreateDirectory(parent);
            Directory.Move(sourcePath, targetPath);
        }

        /// <summary>Copies the files matching the pattern, with the folders they lie in; a missing source copies nothing.</summary>
        public static void CopyDirectoryAndSubDirectories(string sourcePath, string targetPath, bool overwrite, string searchPattern)
        {
            if (string.IsNullOrEmpty(sourcePath) || !Directory.Exists(sourcePath)) return;
            foreach (var file in Directory.GetFiles(sourcePath, searchPattern, SearchOption.AllDirectories))
            {
                var target = Path.Combine(targetPath, file.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (overwrite || !File.Exists(target)) File.Copy(file, target, overwrite);
            }
        }

        /// <summary>
        /// Moves the files matching the pattern into the target folder (kept there when overwrite is false and the
        /// file exists); the emptied source folder is deleted when asked.
        /// </summary>
        public static void MoveFolder(string sourcePath, string targetPath, bool overwrite, string searchPattern, bool deleteSource)
        {
            if (!Directory.Exists(sourcePath)) return;
            foreach (var file in Directory.GetFiles(sourcePath, searchPattern, SearchOption.AllDirectories))
            {
                var target = Path.Combine(targetPath, file.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (File.Exists(target))
                {
                    if (!overwrite) continue;
                    File.Delete(target);
                }
                File.Move(file, target);
            }
            if (deleteSource && Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories).Length == 0)
            {
                Directory.Delete(sourcePath, true);
            }
        }
        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static bool FileDoesNotExist(string path)
        {
            return !File.Exists(path);
        }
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
