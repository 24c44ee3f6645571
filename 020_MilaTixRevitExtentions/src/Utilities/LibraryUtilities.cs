using System.IO;
using Ac.AppApi.Models;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Utilities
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

        /// <summary>
        /// The library folder for the document's units: its "Metric" or "Imperial" sub-folder when byUnits is set and
        /// the folder has one, else the library folder itself.
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnitSystem, string libraryLocation, bool byUnits)
        {
            if (!byUnits || string.IsNullOrEmpty(libraryLocation))
                return libraryLocation;
            string unitsFolder = Path.Combine(libraryLocation, displayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric");
            return Directory.Exists(unitsFolder) ? unitsFolder : libraryLocation;
        }
    }
}
