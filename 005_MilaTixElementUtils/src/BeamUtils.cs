using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace MilaTix.ElementUtils
{
    public static class BeamUtils
    {
        /// <summary>How far a lintel rests on the wall beyond each side of the opening.</summary>
        public const double Bearing = 0.5;

        /// <summary>
        /// A lintel (a beam) over each opening (door, window): along the wall from one side of the opening to the
        /// other, each end resting Bearing on the wall, at the opening's head height above its level (its sill, else its location's height, plus its height). The beam type
        /// is the symbol named symbolName (else the first); levelParameterName, when given, names the opening's
        /// parameter the beam's level is read from (a level name). With deleteExisting, lintels placed over the same
        /// opening before are deleted first.
        /// </summary>
        public static List<FamilyInstance> Insert(UIApplication uiApp, HashSet<Element> openings, HashSet<FamilySymbol> symbols, string symbolName, string levelParameterName, bool deleteExisting)
        {
            var document = uiApp.ActiveUIDocument.Document;
            var symbol = symbols.FirstOrDefault(s => s.Name == symbolName) ?? symbols.FirstOrDefault();
            var result = new List<FamilyInstance>();
            if (symbol == null) return result;
            if (!symbol.IsActive) symbol.Activate();
            foreach (var opening in openings.OfType<FamilyInstance>())
            {
                if (!(opening.Location is LocationPoint lp)) continue;
                double width = ParameterUtilsAc.GetParameter(opening, "Width")?.AsDouble() ?? 0;
                double levelElevation = LevelUtils.Level(opening)?.Elevation ?? 0;
                double sill = ParameterUtilsAc.GetParameter(opening, "Sill Height")?.AsDouble() ?? lp.Point.Z - levelElevation;
                double head = ParameterUtilsAc.GetParameter(opening, "Head Height")?.AsDouble()
                    ?? sill + (ParameterUtilsAc.GetParameter(opening, "Height")?.AsDouble() ?? 0);
                if (width <= 0 || head <= 0) continue;
                var level = LevelFor(opening, levelParameterName);
                var hand = opening.HandOrientation.Normalize();
                var z = new XYZ(0, 0, levelElevation + head - lp.Point.Z);
                var start = lp.Point + z - hand * (width / 2 + Bearing);
                var end = lp.Point + z + hand * (width / 2 + Bearing);
                if (deleteExisting)
                {
                    var old = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                        .Where(f => f.Category?.Id == symbol.Category?.Id && f.Location is LocationCurve lc && lc.Curve.Evaluate(0.5, true).IsAlmostEqualTo((start + end) / 2, 0.01))
                        .Select(f => f.Id).ToList();
                    if (old.Count > 0) document.Delete(old);
                }
                result.Add(document.Create.NewFamilyInstance(Line.CreateBound(start, end), symbol, level, StructuralType.Beam));
            }
            return result;
        }

        private static Level LevelFor(FamilyInstance opening, string levelParameterName)
        {
            var name = string.IsNullOrEmpty(levelParameterName) ? null : ParameterUtilsAc.GetParameter(opening, levelParameterName)?.AsString();
            return new FilteredElementCollector(opening.Document).OfClass(typeof(Level)).Cast<Level>().FirstOrDefault(l => l.Name == name) ?? LevelUtils.Level(opening);
        }
    }
}
