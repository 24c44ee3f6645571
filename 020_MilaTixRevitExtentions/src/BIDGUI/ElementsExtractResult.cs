using System.Collections.Generic;
using System.Data;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>What reading the model for the bid data gives: the table and its elements.</summary>
    public class ElementsExtractResult
    {
        public ElementsExtractResult(DataTable table, List<ElementInfoCS> elements)
        {
            Table = table;
            Elements = elements;
        }

        public DataTable Table { get; }
        public List<ElementInfoCS> Elements { get; }
    }
}
