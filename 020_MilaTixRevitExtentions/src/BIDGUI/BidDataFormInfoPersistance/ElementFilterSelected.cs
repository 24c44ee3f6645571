/*
 * A new instance has an empty list of column names rather than null.
 */
using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    /// <summary>The columns chosen, in order.</summary>
    public class ElementFilterSelected
    {
        public List<string> Fields { get; set; } = new List<string>();
    }
}
