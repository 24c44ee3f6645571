using System.Collections.Generic;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// What the user chose in a filter dialog, kept in a settings file (e.g. grouping_sp_Walls.xml): the fields in
    /// their order (grouping levels or sort keys), the field groups to read, and the configuration's name.
    /// </summary>
    public class ElementFilterSelected
    {
        public List<string> Fields = new List<string>();
        public List<string> Groups = new List<string>();
        public string ConfigurationName;

        /// <summary>The choice kept in a settings file; an empty one when the file is missing or unreadable.</summary>
        public static ElementFilterSelected Deserialize(string fileName)
        {
            return ApplicationData.DeserializeXml(typeof(ElementFilterSelected), fileName) as ElementFilterSelected ?? new ElementFilterSelected();
        }

        public void Serialize(string fileName)
        {
            ApplicationData.SerializeXml(this, fileName);
        }

        /// <summary>Writes a configuration's name into its settings file.</summary>
        public static void SetConfigurationName(string fileName, string configurationName)
        {
            ElementFilterSelected selected = Deserialize(fileName);
            selected.ConfigurationName = configurationName;
            selected.Serialize(fileName);
        }
    }
}
