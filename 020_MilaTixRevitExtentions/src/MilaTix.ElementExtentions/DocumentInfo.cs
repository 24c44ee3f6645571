using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A document the add-in reads elements from (the project or a linked model).</summary>
    public class DocumentInfo
    {
        public Document Document { get; set; }
    }
}
