// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the list of all value kinds (specs) a parameter can
// have and the discipline each belongs to. The stand-in knows only the common specs (length, area, volume, angle,
// number, text, yes/no, material), all of the Common discipline. Not the real API.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static partial class DisciplineTypeId
    {
        public static ForgeTypeId Common { get; } = new ForgeTypeId("autodesk.spec.discipline:common-1.0.0");
    }

    public static partial class SpecUtils
    {
        public static IList<ForgeTypeId> GetAllSpecs() => new List<ForgeTypeId>
        {
            SpecTypeId.Length, SpecTypeId.Area, SpecTypeId.Volume, SpecTypeId.Angle, SpecTypeId.Number,
            SpecTypeId.String.Text, SpecTypeId.Boolean.YesNo, SpecTypeId.Reference.Material
        };
    }

    public static partial class UnitUtils
    {
        /// <summary>The discipline of the spec (every spec the stand-in knows is Common).</summary>
        public static ForgeTypeId GetDiscipline(ForgeTypeId specTypeId) => DisciplineTypeId.Common;
    }

    public static partial class LabelUtils
    {
        public static string GetLabelForDiscipline(ForgeTypeId disciplineTypeId) =>
            disciplineTypeId == DisciplineTypeId.Common ? "Common" : disciplineTypeId?.TypeId ?? "";
    }
}
