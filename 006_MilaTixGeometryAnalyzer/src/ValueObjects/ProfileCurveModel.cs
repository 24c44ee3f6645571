using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A profile loop split into its four sides.
    /// </summary>
    public class ProfileCurveModel
    {
        public List<Curve> LeftSideCurves { get; set; } = new List<Curve>();
        public List<Curve> RightSideCurves { get; set; } = new List<Curve>();
        public List<Curve> TopCurves { get; set; } = new List<Curve>();
        public List<Curve> BottomCurves { get; set; } = new List<Curve>();
    }
}
