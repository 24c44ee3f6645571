using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using System.Xml.Linq;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.SplitExtentions
{
    /// <summary>
    /// A split profile: how a wall is cut into panels (lengths in feet) and the free notes shown with it. Kept as
    /// one XML file, by default "Split Settings\&lt;Name&gt;.xml" in the tools' settings folder.
    /// </summary>
    public class SplitSettings
    {
        public string Name { get; set; } = "Default";

        public double DistanceFromCoreFace { get; set; }
        public double StudSpacing { get; set; }
        public double MaxStudSpacing { get; set; }
        public double MinWallLength { get; set; }

        public double WindowSplitDistance { get; set; }
        public double MinSplittingWindowWidth { get; set; }
        public double DoorSplitDistance { get; set; }
        public double MinSplittingDoorWidth { get; set; }
        public double GenericSplitDistance { get; set; }
        public double MinSplittingGenericWidth { get; set; }
        public double SystemSplitDistance { get; set; }
        public double MinSplittingSystemWidth { get; set; }

        public string NotesText { get; set; }

        /// <summary>
        /// Where Save writes; set by Load.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The notes as a paragraph for a rich text box; null when there are none.
        /// </summary>
        public Paragraph Notes => string.IsNullOrEmpty(NotesText) ? null : new Paragraph(new Run(NotesText));

        private static readonly string[] LengthNames =
        {
            nameof(DistanceFromCoreFace), nameof(StudSpacing), nameof(MaxStudSpacing), nameof(MinWallLength),
            nameof(WindowSplitDistance), nameof(MinSplittingWindowWidth), nameof(DoorSplitDistance), nameof(MinSplittingDoorWidth),
            nameof(GenericSplitDistance), nameof(MinSplittingGenericWidth), nameof(SystemSplitDistance), nameof(MinSplittingSystemWidth)
        };

        public static string GetDefaultFileName(string name)
        {
            return ApplicationData.GetFileName(Path.Combine("Split Settings", name + ".xml"));
        }

        public void Save()
        {
            var fileName = FileName ?? GetDefaultFileName(Name);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            var root = new XElement("SplitSettings", new XAttribute(nameof(Name), Name ?? ""));
            foreach (var lengthName in LengthNames)
            {
                var value = (double)GetType().GetProperty(lengthName).GetValue(this);
                root.Add(new XElement(lengthName, value.ToString("R", CultureInfo.InvariantCulture)));
            }
            root.Add(new XElement("Notes", NotesText ?? ""));
            root.Save(fileName);
        }

        /// <summary>
        /// Values missing from the file, or a missing file, keep their defaults.
        /// </summary>
        public static SplitSettings Load(string fileName)
        {
            if (!File.Exists(fileName)) return new SplitSettings { FileName = fileName };
            var root = XElement.Load(fileName);
            var settings = new SplitSettings { FileName = fileName, Name = (string)root.Attribute(nameof(Name)) ?? "Default" };
            foreach (var element in root.Elements().Where(e => LengthNames.Contains(e.Name.LocalName)))
            {
                settings.GetType().GetProperty(element.Name.LocalName)
                    .SetValue(settings, double.Parse(element.Value, CultureInfo.InvariantCulture));
            }
            var notes = (string)root.Element("Notes");
            settings.NotesText = string.IsNullOrEmpty(notes) ? null : notes;
            return settings;
        }
    }
}
