using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.Geometry;

namespace MilaTix.GeometryAnalyzer.Analyzers
{
    public static class SideCutOutAnalyzer
    {
        /// <summary>
        /// Closes an open run of curves with the line from its end back to its start.
        /// </summary>
        public static List<Curve> CloseLoop(List<Curve> openedLoop) => CurveUtils.TryToCloseLoopByOneMissing(openedLoop);
    }
}
