using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions.StorageClasses
{
    /// <summary>A grid row's element with the parameters it has (as read for the row).</summary>
    public class ElementAndParameterInfoList
    {
        public ElementAndParameterInfoList(Element element, List<ParameterInfo> parameterInfoList)
        {
            Element = element;
            ParameterInfoList = parameterInfoList;
        }

        public Element Element { get; set; }
        public List<ParameterInfo> ParameterInfoList { get; set; }

        /// <summary>The element's parameter of that name (of that storage, unless None); null when it has none.</summary>
        public ParameterInfo GetParameterFromList(string name, StorageType storageType) =>
            ParameterInfoList?.FirstOrDefault(p => p.Name == name && (storageType == StorageType.None || p.StorageType == storageType));

        /// <summary>The first row's parameter of that name and storage; null when no row has one.</summary>
        public static ParameterInfo GetParameterFromList(List<ElementAndParameterInfoList> list, string name, StorageType storageType) =>
            list?.Select(e => e.GetParameterFromList(name, storageType)).FirstOrDefault(p => p != null);

        public static ParameterInfo GetParameterFromList(List<ParameterInfo> list, string name) => list?.FirstOrDefault(p => p.Name == name);

        public static bool CheckIfListContainsElementIdParameterStorageType(List<ElementAndParameterInfoList> list, string name) =>
            list.Any(e => e.GetParameterFromList(name, StorageType.ElementId) != null);

        /// <summary>Whether one of the rows' parameters of that name holds a material.</summary>
        public static bool CheckIfListContainsMaterialTypeParameter(List<ElementAndParameterInfoList> list, string name) =>
            list.Any(e => e.GetParameterFromList(name, StorageType.ElementId) is ParameterInfo p && p.P != null && e.Element.Document.GetElement(p.P.AsElementId()) is Material
                || e.GetParameterFromList(name, StorageType.ElementId)?.ParameterType == SpecTypeId.Reference.Material);

        /// <summary>Whether one of the rows' parameters of that name holds a family type.</summary>
        public static bool CheckIfListContainsFamilyTypeParameterType(List<ElementAndParameterInfoList> list, string name) =>
            list.Any(e => e.GetParameterFromList(name, StorageType.ElementId) is ParameterInfo p && p.P != null && (p.BuiltinParam == BuiltInParameter.ELEM_TYPE_PARAM || e.Element.Document.GetElement(p.P.AsElementId()) is ElementType));
    }
}
