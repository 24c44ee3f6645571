// Placeholder (helper m2b) for the two members of InstaceTextParametersGetter.cs (left out, helper gp brings it in)
// that Modify2CommonCommandsCntroller.4.cs and .5.cs call. They pick no parameter (null), so a command that needs the
// user to pick one does nothing; this file goes when InstaceTextParametersGetter.cs is built.
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class InstaceTextParametersGetter
    {
        /// <summary>InstaceTextParametersGetter.cs holds the real one (Modify2CommonCommandsCntroller.6.cs reads it).</summary>
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";

        /// <summary>InstaceTextParametersGetter.cs holds the real one.</summary>
        public static string GetTextParameter(Document doc, Category category, string sharedParameterGroup = "SortMark")
        {
            return null;
        }

        /// <summary>InstaceTextParametersGetter.cs holds the real one.</summary>
        public static string GetParameter(Document doc, Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null)
        {
            return null;
        }
    }
}
