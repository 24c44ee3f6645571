using System.Data;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>An element paired with the classification row whose values are written into it.</summary>
    public class ElementDataRow
    {
        public ElementDataRow(Element element, DataRow dataRow)
        {
            this.element = element;
            this.dataRow = dataRow;
        }

        public Element element;
        public DataRow dataRow;
    }
}
