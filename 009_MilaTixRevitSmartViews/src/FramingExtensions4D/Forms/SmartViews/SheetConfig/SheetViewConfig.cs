using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    /// <summary>A view of the document as the sheet configuration lists it: chosen for placing or not.</summary>
    public class SheetViewConfig
    {
        public string ViewUniqueId { get; set; }
        public string Name { get; set; }
        public string ViewFamilyTypeName { get; set; }
        public bool IsChecked { get; set; }

        /// <summary>The view in the document (found again by its unique id).</summary>
        [XmlIgnore]
        public View ViewInProject { get; set; }

        /// <summary>The view is in the document and not yet placed on a sheet.</summary>
        [XmlIgnore]
        public bool IsAvailable { get; set; }
    }
}
