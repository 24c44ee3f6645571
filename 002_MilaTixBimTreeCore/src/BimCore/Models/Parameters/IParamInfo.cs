using Autodesk.Revit.DB;
using MilaTix.BimCore.Enumerations;
using MilaTix.BimCore.Enums;
using MilaTix.BimCore.Models.BimElement;

namespace MilaTix.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter as a column or grouping level of a tree: where it comes from, how it is stored, and whether an
    /// element has it.
    /// </summary>
    public interface IParamInfo
    {
        DisplayGroupType DisplayGroup { get; }
        ParameterSource Source { get; }
        StorageType ParamStorageType { get; }
        ParameterValueType ValueType { get; }
        bool IsReadOnly { get; }
        bool IsValidForElement(IBimElement element);
    }

    /// <summary>
    /// A parameter found by its built-in id.
    /// </summary>
    public interface IParamInfoFilter
    {
        BuiltInParameter BiP { get; }
    }

    /// <summary>
    /// A parameter that stands for another one, chosen per element.
    /// </summary>
    public interface IAlternativeParamInfo
    {
        IParamInfo GetParameter(IBimElement element);
    }
}
