using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A parameter as the browsers list it: its name and storage; kept in the settings of chosen columns.</summary>
    public class ParameterInfo
    {
        public ParameterInfo()
        {
        }

        public ParameterInfo(Parameter parameter)
        {
            Name = parameter.Definition.Name;
            StorageType = parameter.StorageType;
            IsReadOnly = parameter.IsReadOnly;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public bool IsReadOnly { get; set; }

        /// <summary>The Mark parameter every model element has.</summary>
        public static ParameterInfo GetMarkParameterInfo()
        {
            return new ParameterInfo { Name = "Mark", StorageType = StorageType.String };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
