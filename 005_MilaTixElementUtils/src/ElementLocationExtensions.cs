using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class ElementLocationExtensions
    {
        /// <summary>
        /// Moves a point-located element (with what depends on it) so its point is the given one.
        /// </summary>
        public static void SetLocationPoint(this Element element, XYZ point)
        {
            if (element.Location is LocationPoint lp && !lp.Point.IsAlmostEqualTo(point))
                ElementTransformUtils.MoveElement(element.Document, element.Id, point - lp.Point);
        }
    }
}
