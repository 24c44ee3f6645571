namespace MilaTix.Revit.Extentions.Forms
{
    /// <summary>
    /// How new types of a family are named: name, separator and suffix ("Door", "-", "3" gives "Door-3"). The
    /// standard naming is kept as "default" in all three.
    /// </summary>
    public class NewTypeNaming
    {
        public NewTypeNaming() { }

        public NewTypeNaming(string name, string separator, string suffix)
        {
            Name = name;
            Separator = separator;
            Suffix = suffix;
        }

        public string Name { get; set; }
        public string Separator { get; set; }
        public string Suffix { get; set; }
    }

    /// <summary>The settings files of the type naming of doors and of windows.</summary>
    public static class TypeNamingXML
    {
        public const string DoorsTypeNamingFile = "TypeNamingConfiguration_Doors.xml";
        public const string WindowsTypeNamingFile = "TypeNamingConfiguration_Windows.xml";
    }
}
