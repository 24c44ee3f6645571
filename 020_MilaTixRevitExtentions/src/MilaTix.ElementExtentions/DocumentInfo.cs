using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A model linked into the active one, with the placement that takes its coordinates into the active model's.</summary>
    public class DocumentInfo
    {
        public DocumentInfo(Document document, Transform transform)
        {
            Document = document;
            Transform = transform ?? Transform.Identity;
        }

        public Document Document { get; }
        public Transform Transform { get; }
        /// <summary>The linked model's title.</summary>
        public string DocTitle => Document.Title;

        /// <summary>The models linked into the document (each placed link once).</summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformation(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Where(l => l.GetLinkDocument() != null)
                .Select(l => new DocumentInfo(l.GetLinkDocument(), l.GetTotalTransform())).ToList();

        /// <summary>The instance's location point in the active model's coordinates (moved by its link's placement when it is in a linked model).</summary>
        public static XYZ GetLocationPointPoint(FamilyInstance familyInstance, List<DocumentInfo> documentsInfo)
        {
            var point = (familyInstance.Location as LocationPoint)?.Point;
            if (point == null) return null;
            var info = documentsInfo?.FirstOrDefault(d => ReferenceEquals(d.Document, familyInstance.Document));
            return info == null ? point : info.Transform.OfPoint(point);
        }

        /// <summary>The link instance that places the linked model in the active one; null for the active model.</summary>
        public RevitLinkInstance LinkDocInst { get; private set; }

        /// <summary>The models the link instances place in the document, each with its link instance.</summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformation(Document document, List<RevitLinkInstance> linkInstances) =>
            linkInstances.Where(l => l.GetLinkDocument() != null && !ReferenceEquals(l.GetLinkDocument(), document))
                .Select(l => new DocumentInfo(l.GetLinkDocument(), l.GetTotalTransform()) { LinkDocInst = l }).ToList();

        /// <summary>The links (of documentInfos) through which the element's model is placed in the active one; empty for an element of the active model.</summary>
        public static List<DocumentInfo> GetLinkedDocumentEPP(List<DocumentInfo> documentInfos, Element element) =>
            documentInfos.Where(d => d.LinkDocInst != null && ReferenceEquals(d.Document, element?.Document)).ToList();
    }
}
