using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>The type browser of the insert elements dialog: the types (symbols) of the main browser's elements.</summary>
    public class ElementBrowser4Symbols : ElementBrowserModify2
    {
        /// <summary>Sets the browser up for types: their own grouping file, no pick categories button.</summary>
        public void InitControls()
        {
            controler = new ElementInfoControlerModify2("grouping_sp_Symbols.xml", "sp_Symbols.xml");
            bidBrowser.GenericButton1.Visible = false;
        }

        /// <summary>Shows the types of the browser's elements, each once.</summary>
        public void SetData(ElementBrowserModify2 elementBrowser)
        {
            List<ElementInfoCS> types = elementBrowser.GetAllElementsAsElements()
                .Select(e => e.Document.GetElement(e.GetTypeId()) as ElementType)
                .Where(t => t != null).Distinct()
                .Select(t => new ElementInfoCS(t, true)).ToList();
            string selectedCategoriesName = null;
            Init(elementBrowser.uiApp, elementBrowser._allDocuments, types, new HashSet<ElementInfoCS>(), null, true, ref selectedCategoriesName, false);
        }
    }
}
