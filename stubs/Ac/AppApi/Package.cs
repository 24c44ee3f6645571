// Stand-in for the maker's application library (Ac.AppApi): the installed package and its components, read from the
// package manifest (Package.xml) that the installer puts beside the maker's libraries, and the check that the
// package is installed for the running component. Not the maker's library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Ac.AppApi.Models
{
    /// <summary>A package as released: its name and version.</summary>
    public class Package
    {
        public string Name { get; set; } = "";
        public int VersionMinor { get; set; }
    }

    /// <summary>A component (one add-in) of the installed package.</summary>
    public class InstalledComponent
    {
        public string Title { get; set; } = "";
        /// <summary>The component's library folder, relative to the package folder.</summary>
        public string LibraryLocation { get; set; } = "";
        /// <summary>The assembly the component loads (file name without extension).</summary>
        public string AssemblyName { get; set; } = "";
    }

    /// <summary>The package as installed on this machine: its language and components.</summary>
    public class InstalledPackage
    {
        public string Name { get; set; } = "";
        public string Language { get; set; } = "en-US";
        public string Folder { get; set; } = "";
        public Package Package { get; set; } = new Package();
        public List<InstalledComponent> Components { get; } = new List<InstalledComponent>();

        /// <summary>The manifest's file name; it lies in the package folder, beside the maker's libraries.</summary>
        public const string ManifestFileName = "Package.xml";

        /// <summary>Reads the manifest; null when the package is not installed (no or unreadable manifest).</summary>
        public static InstalledPackage Read(string folder)
        {
            var path = Path.Combine(folder, ManifestFileName);
            if (!File.Exists(path)) return null;
            try
            {
                var x = XElement.Load(path);
                var p = new InstalledPackage
                {
                    Name = (string)x.Attribute("name") ?? "",
                    Language = (string)x.Attribute("language") ?? "en-US",
                    Folder = folder,
                    Package = new Package
                    {
                        Name = (string)x.Attribute("name") ?? "",
                        VersionMinor = (int?)x.Attribute("versionMinor") ?? 0
                    }
                };
                foreach (var c in x.Elements("Component"))
                    p.Components.Add(new InstalledComponent
                    {
                        Title = (string)c.Attribute("title") ?? "",
                        LibraryLocation = (string)c.Attribute("libraryLocation") ?? "",
                        AssemblyName = (string)c.Attribute("assembly") ?? ""
                    });
                return p;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public static class CurrentPackage
    {
        private static InstalledPackage _installed;

        /// <summary>The package folder: where the maker's libraries are installed (their original place, also when the
        /// running copy is a shadow copy).</summary>
        public static string PackageFolder { get; set; } = Path.GetDirectoryName(new Uri(typeof(CurrentPackage).Assembly.CodeBase).LocalPath);

        /// <summary>The installed package; null when none is installed.</summary>
        public static InstalledPackage InstalledPackage => _installed ?? (_installed = InstalledPackage.Read(PackageFolder));

        public static Package Package => InstalledPackage?.Package;

        /// <summary>Stand-in only: forgets the manifest read, so the next call reads it again.</summary>
        public static void Reset() { _installed = null; }
    }

    public static class CurrentComponent
    {
        /// <summary>The installed component whose assembly is the calling add-in; null when the package does not hold it.</summary>
        public static InstalledComponent InstalledComponent { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => Find(Assembly.GetCallingAssembly()); }

        internal static InstalledComponent Find(Assembly addIn)
        {
            var name = addIn.GetName().Name;
            return CurrentPackage.InstalledPackage?.Components.FirstOrDefault(c => string.Equals(c.AssemblyName, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace Ac.AppApi.Extensions
{
    using Ac.AppApi.Models;

    public static class CheckCurrentPackageAndSoftware
    {
        /// <summary>
        /// True when the package is installed and holds the calling add-in as one of its components, with the
        /// component's library folder in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool Check()
        {
            var package = CurrentPackage.InstalledPackage;
            if (package == null) return false;
            var component = CurrentComponent.Find(System.Reflection.Assembly.GetCallingAssembly());
            if (component == null) return false;
            return string.IsNullOrEmpty(component.LibraryLocation) || Directory.Exists(Path.Combine(package.Folder, component.LibraryLocation));
        }
    }
}
