using System.Collections.Generic;
using System.Linq;

namespace MilaTix.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// The fields a filter dialog offers (each with its caption, the code it is known by, and the field group it is
    /// read in), and the settings file that keeps the user's choice of them.
    /// </summary>
    public class ElementFilter
    {
        public List<Field> Fields { get; set; } = new List<Field>();
        public string FileName;

        public ElementFilter()
        {
        }

        /// <summary>fieldGroups: each field's name (its code and caption) with its group ("" for none).</summary>
        public ElementFilter(string fileName, Dictionary<string, string> fieldGroups)
        {
            FileName = fileName;
            Fields = (fieldGroups ?? new Dictionary<string, string>()).Select(p => new Field { Caption = p.Key, mlCode = p.Key, Group = p.Value }).ToList();
        }

        public ElementFilterSelected DeserializeSelected()
        {
            return ElementFilterSelected.Deserialize(FileName);
        }

        public void SerializeSelected(ElementFilterSelected selected)
        {
            selected.Serialize(FileName);
        }
    }

    public class Field
    {
        public string Caption { get; set; }
        public string mlCode { get; set; }
        /// <summary>The field group the field is read in; empty when none.</summary>
        public string Group { get; set; }
    }
}
