// Placeholder for InstaceTextParametersGetter.cs (left out, brought in by other work): the one method that the built
// Modify2CommonCommandsCntroller.2.cs calls. It picks no parameter (an empty name), so the caller writes nothing.
// It goes when InstaceTextParametersGetter.cs is built.
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class InstaceTextParametersGetter
    {
        public static string GetParameter(Document doc, Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null)
        {
            return string.Empty;
        }
    }
}
