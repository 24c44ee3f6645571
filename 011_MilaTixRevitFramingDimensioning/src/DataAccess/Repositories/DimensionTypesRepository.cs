using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The dimension types of a document.
    /// </summary>
    public class DimensionTypesRepository
    {
        private readonly Document _doc;

        public DimensionTypesRepository(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// The dimension type with the id; when the document has none with it (a rule made in another
        /// project, or a new rule), the document's first dimension type.
        /// </summary>
        public DimensionType GetDimensionType(ElementId id)
        {
            return _doc.GetElement(id) as DimensionType
                   ?? new FilteredElementCollector(_doc).OfClass(typeof(DimensionType)).Cast<DimensionType>().FirstOrDefault();
        }
    }
}
