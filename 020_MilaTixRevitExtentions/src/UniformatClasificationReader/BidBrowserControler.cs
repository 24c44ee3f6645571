using System.Collections.Generic;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>The classification browser's controller: no grouping fields (the tree is the classification's own).</summary>
    public class BidBrowserControler : Common.Controls.BidBrowserControler
    {
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter("grouping_Classification.xml", new Dictionary<string, string>());
            filterSelected = new ElementFilterSelected();
        }
    }
}
