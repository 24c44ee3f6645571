/*
 * XML-serializer types for the web-service layout of the CCS space-function classification:
 * ClassPrimary elements hold ObjectClass elements, which hold Synonym elements, with ID, code,
 * Danish description and IFD GUID as attributes; an attribute absent from a node reads as null.
 */
using System.Xml.Serialization;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification
{
    /// <summary>The CCS space-function classification as the web service gives it: primary classes, their object classes
    /// and the object classes' synonym concepts, with Danish descriptions and IFD GUIDs.</summary>
    [XmlRoot("CCSSpaceFunctionClassification")]
    public class CCSSpaceFunctionClassification
    {
        /// <summary>
        /// The root name is the same as the library layout's, but a library file read with this
        /// type yields no classes, since its Class elements don't match ClassPrimary.
        /// </summary>
        [XmlElement("ClassPrimary")] public CCSSpaceFunctionClassificationClassPrimary[] ClassPrimary { get; set; }
    }

    public class CCSSpaceFunctionClassificationClassPrimary
    {
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public string Code { get; set; }
        [XmlAttribute] public string DescriptionDK { get; set; }
        [XmlAttribute] public string IFDGUID { get; set; }
        [XmlElement("ObjectClass")] public CCSSpaceFunctionClassificationClassPrimaryObjectClass[] ObjectClass { get; set; }
    }

    public class CCSSpaceFunctionClassificationClassPrimaryObjectClass
    {
        [XmlAttribute] public string ID { get; set; }
        [XmlAttribute] public string Code { get; set; }
        [XmlAttribute] public string DescriptionDK { get; set; }
        [XmlAttribute] public string IFDGUID { get; set; }
        /// <summary>
        /// Synonyms keep their text in Description, not in Concept as the library layout does.
        /// </summary>
        [XmlElement("Synonym")] public CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept[] Synonym { get; set; }
    }

    public class CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept
    {
        [XmlAttribute] public string Description { get; set; }
    }
}
