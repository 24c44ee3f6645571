using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.BIDGUI.UpdateTriggers
{
    /// <summary>
    /// The modeless bid data form's model watch: which categories' changes it follows in which document, per add-in.
    /// A new choice of categories replaces the one before.
    /// </summary>
    public static class BidDataFormModlessTriger
    {
        private static readonly Dictionary<(System.Guid, string), List<ElementId>> _triggers = new Dictionary<(System.Guid, string), List<ElementId>>();

        public static void UpdateTriggerCategoriesHandler(AddInId addInId, Document document, List<Category> categories)
        {
            _triggers[(addInId.GetGUID(), string.IsNullOrEmpty(document.PathName) ? document.Title : document.PathName)] = categories.Select(c => c.Id).ToList();
        }
    }
}
