/*
 * Maps an XML document of configuration, appSettings and add elements onto these classes for
 * XmlSerializer; each add element supplies a key and a value attribute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MilaTix.Licensing
{

    [XmlRoot("configuration")]
    public class DistributorConfiguration
    {
        [XmlElement("appSettings")]

        public AppSettings AppSettings { get; set; }
    }

    public class AppSettings
    {
        /// <summary>
        /// Repeated add elements are collected into this list in document order.
        /// </summary>
        [XmlElement("add")]
        public List<AddElement> Adds { get; set; }
    }

    public class AddElement
    {
        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
