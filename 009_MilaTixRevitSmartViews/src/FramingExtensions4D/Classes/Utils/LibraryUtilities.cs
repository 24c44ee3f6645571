using System.IO;
using Ac.AppApi.Models;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LibraryUtilities
    {
        /// <summary>The full path of a component's library folder, which is given relative to the installed package.</summary>
        public static string GetInstalledLibraryLocation(string libraryLocation)
        {
            var package = CurrentPackage.InstalledPackage;
            if (package == null || string.IsNullOrEmpty(libraryLocation)) return "";
            return Path.Combine(package.Folder, libraryLocation);
        }
    }
}
