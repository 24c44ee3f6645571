using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities.HelperUtilities
{
    /// <summary>The shared parameters a document's elements have.</summary>
    public static class SharedParameterInfo
    {
        /// <summary>The names of the shared parameters of the document's elements (and of their types when withTypes), with their kind of value.</summary>
        public static Dictionary<string, ForgeTypeId> GetExistingSharedParameters(Document doc, bool withTypes)
        {
            var result = new Dictionary<string, ForgeTypeId>();
            var elements = new List<Element>(new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements());
            if (withTypes) elements.AddRange(new FilteredElementCollector(doc).WhereElementIsElementType().ToElements());
            foreach (var element in elements)
                foreach (Parameter p in element.Parameters)
                    if (p.IsShared && !result.ContainsKey(p.Definition.Name))
                        result[p.Definition.Name] = p.Definition.GetDataType();
            return result;
        }
    }
}
