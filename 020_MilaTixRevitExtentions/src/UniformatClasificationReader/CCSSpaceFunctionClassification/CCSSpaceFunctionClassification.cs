/*
 * XML-serializer types for the library layout of the CCS space-function classification: Class,
 * Subclass and Synonym elements nest directly inside their parent, each set mapping to an array
 * with no wrapper element, and IDs, codes and descriptions are read from attributes.
 */
using System.Xml.Serialization;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification
{
    /// <summary>The library file of the CCS space-function classification: classes, their subclasses and the subclasses' synonyms.</summary>
    [XmlRoot("CCSSpaceFunctionClassification")]
    public class CCSSpaceFunctionClassification
    {
        /// <summary>
        /// The root shares its element name with the web-service layout, so only these child
        /// element names tell the two files apart.
        /// </summary>
        [XmlElement("Class")] public CCSSpaceFunctionClassificationClass[] Class { get; set; }
    }

    public class CCSSpaceFunctionClassificationClass
    {
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public string Code { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlElement("Subclass")] public CCSSpaceFunctionClassificationClassSubclass[] Subclass { get; set; }
    }

    public class CCSSpaceFunctionClassificationClassSubclass
    {
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public string Code { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlElement("Synonym")] public CCSSpaceFunctionClassificationClassSubclassSynonym[] Synonym { get; set; }
    }

    public class CCSSpaceFunctionClassificationClassSubclassSynonym
    {
        /// <summary>
        /// A synonym carries only its concept text, with no code or ID.
        /// </summary>
        [XmlAttribute] public string Concept { get; set; }
    }
}
