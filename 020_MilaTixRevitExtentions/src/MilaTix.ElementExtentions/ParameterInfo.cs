using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A parameter as the screens handle it: its name and storage, a sample parameter (for its units) and a value.</summary>
    public class ParameterInfo
    {
        public ParameterInfo() { }

        public ParameterInfo(Parameter parameter)
        {
            P = parameter;
            Name = parameter.Definition.Name;
            StorageType = parameter.StorageType;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        /// <summary>The value as shown (display units).</summary>
        public string Value { get; set; }
        /// <summary>The value in the host's internal units.</summary>
        public double ApiValueDouble { get; set; }
        /// <summary>A parameter of this name (for its units); not saved.</summary>
        [XmlIgnore] public Parameter P { get; set; }

        /// <summary>The element's parameter of this name: the instance's, else its type's.</summary>
        public static Parameter GetParameter(Element element, ParameterInfo info) =>
            info == null ? null : MilaTix.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(element, info.Name);
    }
}
