using Autodesk.Revit.DB;
using MilaTix.BimCore.Enumerations;
using MilaTix.BimCore.Enums;
using MilaTix.BimCore.Models.BimElement;

namespace MilaTix.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter known by its key (Uid) and its name, with where its value comes from and how it is stored.
    /// </summary>
    public class ParamInfo : IParamInfo
    {
        public ParamInfo()
        {
        }

        public ParamInfo(string uid, string name)
        {
            Uid = uid;
            Name = name;
        }

        public string Uid { get; set; }
        public string Name { get; set; }
        public DisplayGroupType DisplayGroup { get; set; } = DisplayGroupType.NormalParameter;
        public ParameterSource Source { get; set; } = ParameterSource.Instance;
        public StorageType ParamStorageType { get; set; } = StorageType.None;
        public ParameterValueType ValueType { get; set; } = ParameterValueType.Stored;
        public bool IsReadOnly { get; set; }

        /// <summary>Service data (values the program works out) is valid for any element; a parameter only for elements having it by name.</summary>
        public bool IsValidForElement(IBimElement element) =>
            Source == ParameterSource.ServiceData || element?.Element?.LookupParameter(Name) != null;
    }
}
