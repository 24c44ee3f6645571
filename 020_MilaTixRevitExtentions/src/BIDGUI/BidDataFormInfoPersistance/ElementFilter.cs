/*
 * Holds the offered column names as given, plus a selection that DeserializeSelected returns as
 * the same object. SerializeSelected replaces the selection, and null resets it to an empty one.
 */
using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    /// <summary>The columns offered for sorting or grouping, and (once chosen) the choice.</summary>
    public class ElementFilter
    {
        /// <summary>
        /// Starts empty, so DeserializeSelected never returns null.
        /// </summary>
        private ElementFilterSelected _selected = new ElementFilterSelected();

        public ElementFilter(List<string> fields)
        {
            Fields = fields;
        }

        public List<string> Fields { get; }

        public ElementFilterSelected DeserializeSelected() => _selected;

        public void SerializeSelected(ElementFilterSelected selected)
        {
            _selected = selected ?? new ElementFilterSelected();
        }
    }
}
