// Placeholder (helper m2c) for the two members of InstaceTextParametersGetter.cs (left out, helper gp brings it in)
// that the Modify grid commands (Modify2CommonCommandsCntroller.6.cs) use: the parameter picker returns no parameter,
// so a command that needs the user to pick one ends without writing. This file goes when InstaceTextParametersGetter.cs
// is brought in.
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class InstaceTextParametersGetter
    {
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";

        /// <summary>InstaceTextParametersGetter.cs holds the real one.</summary>
        public static string GetParameter(Document doc, Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null)
        {
            return string.Empty;
        }
    }
}
