using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Utilities.Extensions;

namespace MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    /// <summary>
    /// The interference check of an interference browser: for each checked element (SetSelectedFamilyInstance), the
    /// model elements of the active document whose bounding box meets its own (spaces and rooms aside: they are the
    /// spaces the elements stand in). The result is GetElementIntersectionDictionary (checked element: what it clashes
    /// with) and, made from it, the browser's tables ElementRelations (ElementID: checked element, JoinsToElementID:
    /// one it clashes with, both UniqueIds) and AditionalInfo (UNIQUE_ID, SpatialElementId from elementSpaceDictionary).
    /// </summary>
    public class InterferenceCheckUtilities
    {
        private readonly UIApplication _uiApp;

        public List<Element> SetSelectedFamilyInstance = new List<Element>();
        public IInterferenceRun InterferenceRunManager;
        /// <summary>Element id: id of the space it stands in.</summary>
        public Dictionary<long, long> elementSpaceDictionary;
        public Dictionary<Element, List<Element>> GetElementIntersectionDictionary;
        public DataTable ElementRelations;
        public DataTable AditionalInfo;

        public InterferenceCheckUtilities(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>Each checked element gets an entry, empty when it clashes with nothing.</summary>
        public void InvokeInterferenceCheck()
        {
            GetElementIntersectionDictionary = new Dictionary<Element, List<Element>>();
            foreach (Element element in SetSelectedFamilyInstance.Distinct())
            {
                BoundingBoxXYZ box = element.get_BoundingBox(null);
                List<Element> clashes = new List<Element>();
                if (box != null)
                {
                    clashes = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document)
                        .WherePasses(new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max)))
                        .WhereElementIsNotElementType()
                        .WhereElementIsViewIndependent()
                        .Where(e => e.Id != element.Id && !(e is SpatialElement))
                        .ToList();
                }
                GetElementIntersectionDictionary[element] = clashes;
            }
        }

        /// <summary>
        /// An element is listed once per checked element; with removeReversePairs, a clash already listed under the
        /// other element (A with B, then B with A) is kept under the first only.
        /// </summary>
        public void EliminateRedundantInterferenceElements(bool removeReversePairs)
        {
            HashSet<(ElementId, ElementId)> listed = new HashSet<(ElementId, ElementId)>();
            foreach (Element key in GetElementIntersectionDictionary.Keys.ToList())
            {
                List<Element> kept = new List<Element>();
                foreach (Element other in GetElementIntersectionDictionary[key].GroupBy(e => e.Id).Select(g => g.First()))
                {
                    if (removeReversePairs && listed.Contains((other.Id, key.Id)))
                        continue;
                    listed.Add((key.Id, other.Id));
                    kept.Add(other);
                }
                GetElementIntersectionDictionary[key] = kept;
            }
        }

        /// <summary>A checked element that clashes with nothing still has its row in ElementRelations (no JoinsToElementID).</summary>
        public void GenerateTables()
        {
            ElementRelations = new DataTable();
            ElementRelations.Columns.Add("ElementID", typeof(string));
            ElementRelations.Columns.Add("JoinsToElementID", typeof(string));
            AditionalInfo = new DataTable();
            AditionalInfo.Columns.Add("UNIQUE_ID", typeof(string));
            AditionalInfo.Columns.Add("SpatialElementId", typeof(int));
            foreach (KeyValuePair<Element, List<Element>> pair in GetElementIntersectionDictionary)
            {
                foreach (Element other in pair.Value)
                    ElementRelations.Rows.Add(pair.Key.UniqueId, other.UniqueId);
                if (pair.Value.Count == 0)
                    ElementRelations.Rows.Add(pair.Key.UniqueId, null);
                if (elementSpaceDictionary != null && elementSpaceDictionary.TryGetValue(pair.Key.Id.IntOrLong(), out long spaceId))
                    AditionalInfo.Rows.Add(pair.Key.UniqueId, (int)spaceId);
            }
        }
    }
}
