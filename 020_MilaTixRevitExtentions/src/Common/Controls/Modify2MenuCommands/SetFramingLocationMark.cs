using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>Marks structural framing members with the grid location of their start, middle or end point.</summary>
    public static class SetFramingLocationMark
    {
        /// <summary>The command is offered for structural framing members of the active model only.</summary>
        public static bool SetSetFramingLocationMarkMenu(List<Element> elements, UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.TrueForAll(e => e.Category != null && e.Category.Id.Value == (long)BuiltInCategory.OST_StructuralFraming
                && MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
    }
}
