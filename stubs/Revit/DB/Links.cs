// Stand-in for the host CAD program's API (Autodesk.Revit.DB): a linked model placed in a document. Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class RevitLinkInstance : Instance
    {
        /// <summary>Stand-in only: the linked model (when it is loaded).</summary>
        internal Document LinkedDocument { get; set; }

        public Document GetLinkDocument() => LinkedDocument;
    }
}
