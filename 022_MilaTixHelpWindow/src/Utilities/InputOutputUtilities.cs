using System.IO;

namespace MilaTix.Utilities
{
    public static class InputOutputUtilities
    {
        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static bool FileDoesNotExist(string path)
        {
            return !File.Exists(path);
        }
    }
}
