using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>What the symbol's family is hosted by (its family's hosting parameter); None without one.</summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(FamilySymbol symbol)
        {
            var p = symbol?.Family?.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR) ?? symbol?.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            return p == null ? FamilyHostingBehavior.None : (FamilyHostingBehavior)p.AsInteger();
        }
    }
}
