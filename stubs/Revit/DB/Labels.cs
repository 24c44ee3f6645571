// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the user-visible names of built-in parameters, and
// grids (named datum lines). Not the real API.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static partial class LabelUtils
    {
        /// <summary>
        /// Parameters not listed here give their enum member's name, while Revit gives each
        /// built-in parameter's localized label.
        /// </summary>
        public static string GetLabelFor(BuiltInParameter parameter)
        {
            switch (parameter)
            {
                case BuiltInParameter.DATUM_TEXT: return "Name";
                case BuiltInParameter.SPACE_ASSOC_ZONE_NAME: return "Zone";
                case BuiltInParameter.ALL_MODEL_MARK: return "Mark";
                case BuiltInParameter.ELEM_TYPE_PARAM: return "Type";
                case BuiltInParameter.LEVEL_PARAM: return "Level";
                default: return parameter.ToString();
            }
        }
    }

    public partial class Grid : Element
    {
        internal Grid() { }
        public Curve Curve { get; internal set; }

        public static Grid Create(Document document, Line line)
        {
            return document.CreateElement(new Grid
            {
                Category = Category.GetCategory(document, BuiltInCategory.OST_Grids), Curve = line,
                Name = (document.Elements.OfType<Grid>().Count() + 1).ToString()
            });
        }
    }
}
