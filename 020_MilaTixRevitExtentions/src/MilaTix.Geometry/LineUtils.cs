using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class LineUtils
    {
        public static Line NewLineBound(XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }
    }
}
