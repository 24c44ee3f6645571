/*
 * Lets an implementing type return its geometry as a Revit Curve.
 */
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.StorageClasses
{
    public interface ISerializableCurve
    {
        Curve GetCurve();
    }
}
