using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>A stored choice among the document's elements (or configurations) and the list it was made from.</summary>
    public class GuidAndNameElementSelector
    {
        public GuidAndName SelectedGUID { get; set; } = new GuidAndName();

        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();

        /// <summary>
        /// Keeps the choice valid for this document: a choice whose id is not in the list is matched by name, else
        /// nothing ("-1") is chosen.
        /// </summary>
        public void SetAndCheckIfTagFamilyIdMismatchOnDocument()
        {
            if (SelectedGUID == null || SelectedGUID.GUID == "-1" || AllTemplates.Any(x => x.GUID == SelectedGUID.GUID)) return;
            SelectedGUID = AllTemplates.FirstOrDefault(x => x.Name == SelectedGUID.Name) ?? new GuidAndName();
        }
    }
}
