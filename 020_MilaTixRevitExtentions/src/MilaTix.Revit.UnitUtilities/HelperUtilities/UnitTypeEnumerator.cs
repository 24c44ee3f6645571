using Autodesk.Revit.DB;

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
    }
}
