using System.Globalization;
using System.IO;
using System.Xml.Linq;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.SplitExtentions.Persistance
{
    /// <summary>
    /// The offset of a profile split (feet), kept as one XML file, by default "Split Settings\Offset.xml" in the
    /// tools' settings folder.
    /// </summary>
    public class OffsetSplitSettings
    {
        public double Offset { get; set; }

        /// <summary>
        /// Where Save writes; set by Load.
        /// </summary>
        public string FileName { get; set; }

        public static string GetDefaultFileName()
        {
            return ApplicationData.GetFileName(Path.Combine("Split Settings", "Offset.xml"));
        }

        public void Save()
        {
            var fileName = FileName ?? GetDefaultFileName();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            new XElement("OffsetSplitSettings",
                new XElement(nameof(Offset), Offset.ToString("R", CultureInfo.InvariantCulture))).Save(fileName);
        }

        /// <summary>
        /// A missing file gives offset 0.
        /// </summary>
        public static OffsetSplitSettings Load(string fileName)
        {
            var settings = new OffsetSplitSettings { FileName = fileName };
            if (File.Exists(fileName))
            {
                var offset = (string)XElement.Load(fileName).Element(nameof(Offset));
                if (offset != null) settings.Offset = double.Parse(offset, CultureInfo.InvariantCulture);
            }
            return settings;
        }
    }
}
