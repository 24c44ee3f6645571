using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// The fields a filter dialog offers, each with the field group it is read in (empty when none), and the
    /// settings file that keeps the user's choice of them.
    /// </summary>
    public class ElementFilter
    {
        public string FileName;
        public Dictionary<string, string> FieldGroups;

        public ElementFilter(string fileName, Dictionary<string, string> fieldGroups)
        {
            FileName = fileName;
            FieldGroups = fieldGroups ?? new Dictionary<string, string>();
        }

        public IEnumerable<string> Fields => FieldGroups.Keys;

        public ElementFilterSelected DeserializeSelected()
        {
            return ElementFilterSelected.Deserialize(FileName);
        }

        public void SerializeSelected(ElementFilterSelected selected)
        {
            selected.Serialize(FileName);
        }
    }
}
