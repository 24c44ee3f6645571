using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class DrawUtils
    {
        /// <summary>
        /// Draws the curve as an area boundary line of the area plan, on a sketch plane at the plan's level.
        /// Returns null when the plan can't take it.
        /// </summary>
        public static ModelCurve DrawAreaBoundaryCurve(Document document, Curve curve, ViewPlan areaPlan)
        {
            if (curve == null || areaPlan == null || areaPlan.AreaScheme == null)
                return null;
            Level level = LevelUtils.Level(areaPlan);
            double elevation = level != null ? level.Elevation : 0;
            SketchPlane sketchPlane = SketchPlane.Create(document, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, elevation)));
            return document.Create.NewAreaBoundaryLine(sketchPlane, curve, areaPlan);
        }
    }
}
