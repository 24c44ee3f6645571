using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>The parameters the document's elements have, which dimensioning rules may filter elements by.</summary>
    public class SmartDimensionsAvailableParametersProvider
    {
        private SmartDimensionsAvailableParametersProvider(List<string> parameterNames)
        {
            ParameterNames = parameterNames;
        }

        public List<string> ParameterNames { get; }

        public static SmartDimensionsAvailableParametersProvider Create(Document doc)
        {
            return new SmartDimensionsAvailableParametersProvider(doc.Elements
                .Where(e => !(e is ElementType) && e.Category?.CategoryType == CategoryType.Model)
                .SelectMany(e => e.GetOrderedParameters().Select(p => p.Definition.Name))
                .Distinct().OrderBy(n => n).ToList());
        }
    }
}
