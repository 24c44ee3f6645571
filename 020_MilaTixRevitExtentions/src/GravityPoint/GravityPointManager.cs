using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Places a point family (a generic model family that needs no host) at the centre of gravity of elements: their
    /// bounding boxes' centres, weighted by the elements' volumes (taken as their mass); in the active model's
    /// coordinates for elements of linked models.
    /// </summary>
    public class GravityPointManager
    {
        private readonly UIApplication _uiApp;
        private readonly string _caption;
        private readonly bool _onePoint;
        private readonly string _libraryLocation;
        private List<FamilySymbol> _symbols = new List<FamilySymbol>();
        private List<Element> _elements = new List<Element>();
        private List<DocumentInfo> _documentInfos = new List<DocumentInfo>();

        /// <param name="onePoint">One point for all the elements together (else one per element).</param>
        public GravityPointManager(UIApplication uiApp, string caption, bool onePoint, string libraryLocation)
        {
            _uiApp = uiApp;
            _caption = caption;
            _onePoint = onePoint;
            _libraryLocation = libraryLocation;
        }

        private Document Document => _uiApp.ActiveUIDocument.Document;

        /// <summary>True when the model holds a generic model type that needs no host; says so otherwise.</summary>
        public bool CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint()
        {
            _symbols = new FilteredElementCollector(Document).OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsElementType()
                .OfType<FamilySymbol>().Where(s => HostUtils.GetFamilyHostingBehavior(s) == FamilyHostingBehavior.None).ToList();
            if (_symbols.Count == 0)
                MessageBox.Show(Ac.Mui.Localization.GetString("messageNoPointBasedGenericSymbols"), _caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return _symbols.Count > 0;
        }

        /// <summary>The selected elements, or (with none selected) those the user picks; false when there are none.</summary>
        public bool RetrieveOrPromptToGetSelectedElements()
        {
            UIDocument uiDoc = _uiApp.ActiveUIDocument;
            _elements = uiDoc.Selection.GetElementIds().Select(id => Document.GetElement(id)).Where(e => e != null).ToList();
            if (_elements.Count == 0)
            {
                try
                {
                    _elements = uiDoc.Selection.PickObjects(ObjectType.Element, _caption).Select(r => Document.GetElement(r)).Where(e => e != null).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }
            }
            return _elements.Count > 0;
        }

        /// <summary>The linked models (with their link instances) the elements may come from.</summary>
        public void FillAllDocumentsInformation()
        {
            _documentInfos = DocumentInfo.GetLinkedDocumentsInformation(Document,
                DocumentUtils.GetLinkedDocumentsFromLinkElements(DocumentUtils.GetLinkedDocumentsInstances(Document), Document));
        }

        /// <summary>Places the first point type at the elements' centre of gravity (or at each element's centre), in the caller's transaction.</summary>
        public void InsertGravityPointsByMass()
        {
            string message = string.Empty;
            Dictionary<Element, XYZ> centres = GetLocationPointForGravityCenter(_elements, ref message);
            var placed = centres.ToDictionary(c => c.Key, c => ToActiveModel(c.Key, c.Value));
            FamilySymbol symbol = _symbols.First();
            if (_onePoint)
            {
                double mass = placed.Keys.Sum(Mass);
                XYZ sum = placed.Aggregate(XYZ.Zero, (s, c) => s + c.Value * Mass(c.Key));
                if (mass > 0)
                    CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(Document, sum / mass, symbol, null, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            }
            else
            {
                foreach (XYZ point in placed.Values)
                    CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(Document, point, symbol, null, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            }
            if (!string.IsNullOrEmpty(message))
                MessageBox.Show(message, _caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private XYZ ToActiveModel(Element element, XYZ point)
        {
            foreach (DocumentInfo info in DocumentInfo.GetLinkedDocumentEPP(_documentInfos, element))
                point = info.LinkDocInst.GetTransform().OfPoint(point);
            return point;
        }

        /// <summary>An element's mass: its volume when it has one, else 1 (each element counts alike).</summary>
        private static double Mass(Element element)
        {
            Parameter volume = element.LookupParameter("Volume");
            return volume != null && volume.HasValue && volume.AsDouble() > 0 ? volume.AsDouble() : 1.0;
        }

        /// <summary>Each element's centre of gravity (its bounding box's centre); an element without one is named in message.</summary>
        public static Dictionary<Element, XYZ> GetLocationPointForGravityCenter(List<Element> elements, ref string message)
        {
            var result = new Dictionary<Element, XYZ>();
            foreach (Element element in elements ?? new List<Element>())
            {
                BoundingBoxXYZ box = element?.get_BoundingBox(null);
                if (box == null)
                {
                    if (element != null)
                        message += " - " + element.Id.Value + " " + element.Name + ";\n";
                    continue;
                }
                result[element] = (box.Min + box.Max) / 2;
            }
            return result;
        }
    }
}
