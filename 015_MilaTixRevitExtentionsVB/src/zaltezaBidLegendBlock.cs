using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.VB
{
    /// <summary>The three parts of a legend block (grouping, family, quantity), each with its selected and arrayed legend items.</summary>
    internal class zaltezaBidLegendBlock
    {
        public LegendBlockPart Grouping = new LegendBlockPart();
        public LegendBlockPart Family = new LegendBlockPart();
        public LegendBlockPart Quantity = new LegendBlockPart();

        internal class LegendBlockPart
        {
            public List<ElementId> Selected = new List<ElementId>();
            public List<ElementId> Arrayed = new List<ElementId>();

            /// <summary>The part's selected items (selected true) or arrayed ones, as elements of the document.</summary>
            public ElementSet GetElementSet(Document document, bool selected)
            {
                var set = new ElementSet();
                foreach (var id in selected ? Selected : Arrayed)
                {
                    var element = document.GetElement(id);
                    if (element != null) set.Insert(element);
                }
                return set;
            }
        }
    }
}
