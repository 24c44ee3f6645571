using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.UnitUtilities
{
    public static class HelperUtilities
    {
        public static class UnitTypeEnumerator
        {
            /// <summary>The standard parameter groups by their labels (key and value both the label the grids show and store).</summary>
            public static Dictionary<string, string> StandartGroupeNames() =>
                ParameterUtilsAc.GetListOfStandardGroupes().Select(LabelUtils.GetLabelForGroup).Distinct().ToDictionary(x => x, x => x);
        }
    }
}
