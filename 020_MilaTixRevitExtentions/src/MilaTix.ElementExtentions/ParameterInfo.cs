using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A parameter as the screens keep it (by name; saved with the selected parameters).</summary>
    public class ParameterInfo
    {
        public ParameterInfo() { }

        public ParameterInfo(Parameter parameter)
        {
            P = parameter;
            Name = parameter.Definition.Name;
            StorageType = parameter.StorageType;
            IsReadOnly = parameter.IsReadOnly;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public bool IsReadOnly { get; set; }
        public string Value { get; set; }
        public double ApiValueDouble { get; set; }
        [XmlIgnore] public Parameter P { get; set; }

        public static ParameterInfo GetMarkParameterInfo()
        {
            return new ParameterInfo { Name = "Mark", StorageType = StorageType.String };
        }

        public static Parameter GetParameter(Element element, ParameterInfo info) =>
            info == null ? null : MilaTix.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(element, info.Name);

        public override string ToString()
        {
            return Name;
        }
    }
}
