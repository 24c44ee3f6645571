using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>An entry of the CCS classification: a class, a subclass or a synonym of a subclass.</summary>
    public class CCSSEntry
    {
        public CCSSEntry(string guid, string id, string code, string description, Definition definition, CCSSEntry parent)
        {
            GUID = guid;
            ID = id;
            Code = code;
            Description = description;
            Definition = definition;
            Parent = parent;
        }

        /// <summary>The key of the entry's row in the browser's table (made when read).</summary>
        public string GUID { get; }
        public string ID { get; }
        public string Code { get; }
        public string Description { get; }
        public Definition Definition { get; }
        public CCSSEntry Parent { get; }
        public string IFDGUID { get; set; }
        public List<CCSSEntry> Childs { get; set; }
    }
}
