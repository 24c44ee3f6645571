using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.UnitUtilities.HelperUtilities
{
    public static class UnitTypeEnumerator
    {
        /// <summary>
        /// The parameter group a file-name segment "pg_&lt;group&gt;" names (e.g. "pg_identitydata"), as its
        /// group id; null when the segment names none.
        /// </summary>
        public static object GetParameterGroup(string name)
        {
            if (string.IsNullOrEmpty(name) || !name.StartsWith("pg_") || name.Length == 3)
                return null;
            return new ForgeTypeId("autodesk.parameter.group:" + name.Substring(3));
        }

        /// <summary>The built-in category a file-name segment names (e.g. "OST_Walls"), as its value; null when it names none.</summary>
        public static object GetCategoryId(string name)
        {
            BuiltInCategory category;
            if (string.IsNullOrEmpty(name) || !name.StartsWith("OST_", System.StringComparison.OrdinalIgnoreCase)
                || !System.Enum.TryParse(name, true, out category) || category == BuiltInCategory.INVALID)
                return null;
            return category;
        }

        /// <summary>The standard parameter groups by their labels (key and value both the label the grids show and store).</summary>
        public static Dictionary<string, string> StandartGroupeNames() =>
            ParameterUtilsAc.GetListOfStandardGroupes().Select(LabelUtils.GetLabelForGroup).Distinct().ToDictionary(x => x, x => x);

        /// <summary>The kinds of value a parameter can have, by the label of their discipline (Common, Structural...), each list by label.</summary>
        public static Dictionary<string, List<ForgeTypeId>> GetGroupedParameterTypesByUnitGroup(Document doc) =>
            SpecUtils.GetAllSpecs().GroupBy(s => LabelUtils.GetLabelForDiscipline(UnitUtils.GetDiscipline(s)))
                .ToDictionary(g => g.Key, g => g.OrderBy(LabelUtils.GetLabelForSpec).ToList());
    }
}
