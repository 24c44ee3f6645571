// Stand-in for the host CAD program's API (Autodesk.Revit.DB, ApplicationServices): the shared-parameter file (a
// tab-separated text file of groups and parameter definitions) opened from Application.SharedParametersFilename,
// and the names of parameter groups. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>Reads the file named by SharedParametersFilename; null when it is missing or not a shared-parameter file.</summary>
        public Autodesk.Revit.DB.DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename))
                return null;
            return Autodesk.Revit.DB.DefinitionFile.Read(SharedParametersFilename);
        }
    }
}

namespace Autodesk.Revit.DB
{
    public static partial class GroupTypeId
    {
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
        public static ForgeTypeId General { get; } = new ForgeTypeId("autodesk.parameter.group:general-1.0.0");
        public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.parameter.group:text-1.0.0");
        public static ForgeTypeId Constraints { get; } = new ForgeTypeId("autodesk.parameter.group:constraints-1.0.0");
        public static ForgeTypeId Geometry { get; } = new ForgeTypeId("autodesk.parameter.group:geometry-1.0.0");
    }

    public static partial class LabelUtils
    {
        /// <summary>The user-visible name of a parameter group; an empty id is "Other".</summary>
        public static string GetLabelForGroup(ForgeTypeId groupTypeId)
        {
            string id = groupTypeId?.TypeId ?? "";
            if (id == "") return "Other";
            int colon = id.IndexOf(':'), dash = id.LastIndexOf('-');
            string name = id.Substring(colon + 1, (dash > colon ? dash : id.Length) - colon - 1);
            // The label is built from the id text, where Revit looks up its own localized label.
            // The part between the colon and the last dash is kept, its first letter is raised,
            // and a space goes before each capital, so
            // "autodesk.parameter.group:identityData-1.0.0" gives "Identity Data".
            return string.Concat(name.Select((c, i) => i == 0 ? char.ToUpper(c).ToString() : char.IsUpper(c) ? " " + c : c.ToString()));
        }
    }

    public static partial class LabelUtils
    {
        /// <summary>The user-visible name of a value kind (spec).</summary>
        public static string GetLabelForSpec(ForgeTypeId specTypeId)
        {
            if (specTypeId == SpecTypeId.String.Text) return "Text";
            if (specTypeId == SpecTypeId.Boolean.YesNo) return "Yes/No";
            if (specTypeId == SpecTypeId.Reference.Material) return "Material";
            if (specTypeId == SpecTypeId.Length) return "Length";
            if (specTypeId == SpecTypeId.Area) return "Area";
            if (specTypeId == SpecTypeId.Volume) return "Volume";
            if (specTypeId == SpecTypeId.Angle) return "Angle";
            if (specTypeId == SpecTypeId.Number) return "Number";
            return specTypeId?.TypeId ?? "";
        }
    }

    public partial class ExternalDefinition : Definition
    {
        internal ExternalDefinition() { }
        public Guid GUID { get; internal set; }
        public DefinitionGroup OwnerGroup { get; internal set; }
        public string Description { get; internal set; } = "";
        public bool Visible { get; internal set; } = true;
    }

    public partial class DefinitionGroup
    {
        internal DefinitionGroup() { }
        internal readonly List<Definition> _definitions = new List<Definition>();
        public string Name { get; internal set; }
        public Definitions Definitions => new Definitions(this);
    }

    public partial class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        internal DefinitionGroups() { }
        internal readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();
        public int Size => _groups.Count;
        public DefinitionGroup get_Item(string name) => _groups.FirstOrDefault(g => g.Name == name);
        public IEnumerator<DefinitionGroup> GetEnumerator() => _groups.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class DefinitionFile
    {
        internal DefinitionFile() { }
        public string Filename { get; internal set; }
        public DefinitionGroups Groups { get; } = new DefinitionGroups();

        // Data types written in the file (TEXT, LENGTH...) and the specs they stand for.
        private static readonly Dictionary<string, Func<ForgeTypeId>> DataTypes = new Dictionary<string, Func<ForgeTypeId>>
        {
            { "TEXT", () => SpecTypeId.String.Text }, { "LENGTH", () => SpecTypeId.Length }, { "AREA", () => SpecTypeId.Area },
            { "VOLUME", () => SpecTypeId.Volume }, { "ANGLE", () => SpecTypeId.Angle }, { "NUMBER", () => SpecTypeId.Number },
            { "YESNO", () => SpecTypeId.Boolean.YesNo }, { "MATERIAL", () => SpecTypeId.Reference.Material },
        };

        /// <summary>Parses "*GROUP/GROUP" and "*PARAM/PARAM" tab-separated lines; null when a line is malformed or no META line.</summary>
        internal static DefinitionFile Read(string path)
        {
            var file = new DefinitionFile { Filename = path };
            file.Groups.File = file;
            var groupsById = new Dictionary<string, DefinitionGroup>();
            bool meta = false;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                switch (f[0])
                {
                    case "META": meta = true; break;
                    case "GROUP":
                        if (f.Length < 3) return null;
                        var g = new DefinitionGroup { Name = f[2], File = file };
                        groupsById[f[1]] = g;
                        file.Groups._groups.Add(g);
                        break;
                    case "PARAM":
                        if (f.Length < 6 || !Guid.TryParse(f[1], out Guid guid) || !groupsById.TryGetValue(f[5], out var owner)) return null;
                        // A data type word outside the eight in DataTypes becomes a ForgeTypeId
                        // holding that bare word, where Revit maps it to a full spec id. The data
                        // category column f[4] is never read.
                        owner._definitions.Add(new ExternalDefinition
                        {
                            GUID = guid, Name = f[2], OwnerGroup = owner,
                            DataType = DataTypes.TryGetValue(f[3], out var spec) ? spec() : new ForgeTypeId(f[3]),
                            Visible = f.Length <= 6 || f[6] != "0", Description = f.Length > 7 ? f[7] : ""
                        });
                        break;
                }
            }
            return meta ? file : null;
        }
    }
}
