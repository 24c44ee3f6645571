using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>When the grid's framing location mark commands (StructuralFramingGrids) are offered.</summary>
    public static class SetFramingLocationMark
    {
        /// <summary>
        /// True when there are elements and every one is a structural framing member of the active document that lies
        /// along a line (the marks are taken at its ends or middle).
        /// </summary>
        public static bool SetSetFramingLocationMarkMenu(List<Element> elements, UIApplication uiApp)
        {
            if (elements == null || elements.Count == 0)
            {
                return false;
            }
            foreach (Element element in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, element.Document) || element.Category == null
                    || element.Category.Id.Value != (long)BuiltInCategory.OST_StructuralFraming || !(element.Location is LocationCurve))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
