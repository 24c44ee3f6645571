// Stand-in for the host CAD program's API (Autodesk.Revit.DB.Architecture): stairs, their runs and railings; a run's
// and a railing's path is their location line. Not the real API.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Stairs : Element { internal Stairs() { } }

    public partial class StairsRun : Element
    {
        internal StairsRun() { }
        public CurveLoop GetStairsPath() => CurveLoop.Create(Location is LocationCurve lc ? new List<Curve> { lc.Curve } : new List<Curve>());
    }

    public partial class Railing : Element
    {
        internal Railing() { }
        public IList<Curve> GetPath() => Location is LocationCurve lc ? new List<Curve> { lc.Curve } : new List<Curve>();
    }
}
