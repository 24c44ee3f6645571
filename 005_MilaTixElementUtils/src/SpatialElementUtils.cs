using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace MilaTix.ElementUtils
{
    public static class SpatialElementUtils
    {
        /// <summary>True when the point lies inside the room.</summary>
        public static bool IsPointInSpatialElement(SpatialElement spatialElement, XYZ point) =>
            spatialElement is Room room && point != null && room.IsPointInRoom(point);

        /// <summary>The room (of the phase, when one is given) the point lies in; null when none.</summary>
        public static SpatialElement GetSpatialElementAtPoint(Document document, Phase phase, XYZ point, bool onlyPlaced)
        {
            return new FilteredElementCollector(document).OfClass(typeof(SpatialElement)).OfType<Room>()
                .Where(r => phase == null || PhaseUtils.GetPhase(r)?.Id == phase.Id)
                .Where(r => !onlyPlaced || r.Location != null)
                .FirstOrDefault(r => r.IsPointInRoom(point));
        }

        /// <summary>The room's height from its base.</summary>
        public static double GetHeight(SpatialElement spatialElement) => (spatialElement as Room)?.UnboundedHeight ?? (spatialElement as Space)?.UnboundedHeight ?? 0;
    }
}
