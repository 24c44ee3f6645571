using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.SwingDirection
{
    /// <summary>Writes doors' swing direction (left or right, inward or outward) into a parameter.</summary>
    public static class SwingDirection
    {
        /// <summary>The command is offered for door instances of the active model only.</summary>
        public static bool SetSetSwingDirectionMenu(List<Element> elements, UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.TrueForAll(e => e is FamilyInstance && e.Category != null && e.Category.Id.Value == (long)BuiltInCategory.OST_Doors
                && MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
    }
}
