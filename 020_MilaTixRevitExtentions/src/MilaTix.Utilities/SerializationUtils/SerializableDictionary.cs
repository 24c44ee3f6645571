/*
 * Writes each entry as an item element with the key and the value's runtime type name as
 * attributes and the value as text, all in invariant culture; ReadXml turns them back with
 * Convert.ChangeType, so values need types it can build from text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MilaTix.Utilities.SerializationUtils
{
    /// <summary>A dictionary written to XML as items of key, value type and value (simple values: numbers, texts, bools).</summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            // An empty element such as <dict/> is consumed whole by ReadStartElement, so there is
            // no end tag to read.
            if (empty) return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType != XmlNodeType.Element) { reader.Read(); continue; }
                var key = (TKey)Convert.ChangeType(reader.GetAttribute("key"), typeof(TKey), CultureInfo.InvariantCulture);
                // A missing or unresolvable type name reads the value as a string.
                var type = Type.GetType(reader.GetAttribute("type") ?? typeof(string).FullName) ?? typeof(string);
                var text = reader.ReadElementContentAsString();
                this[key] = (TValue)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var pair in this)
            {
                writer.WriteStartElement("item");
                writer.WriteAttributeString("key", Convert.ToString(pair.Key, CultureInfo.InvariantCulture));
                // A null value is written as an empty string typed as string, so it reads back as
                // "" rather than null.
                writer.WriteAttributeString("type", pair.Value?.GetType().FullName ?? typeof(string).FullName);
                writer.WriteString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
        }
    }
}
