using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class PhaseUtils
    {
        /// <summary>The phase the element was created in; without one, the document's last phase (null when it has none).</summary>
        public static Phase GetPhase(Element element)
        {
            if (element?.Document == null) return null;
            var id = element.get_Parameter(BuiltInParameter.PHASE_CREATED)?.AsElementId();
            return element.Document.GetElement(id) as Phase ?? new FilteredElementCollector(element.Document).OfClass(typeof(Phase)).Cast<Phase>().LastOrDefault();
        }
    }
}
