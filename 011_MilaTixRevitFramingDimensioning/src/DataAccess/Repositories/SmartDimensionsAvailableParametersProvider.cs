/*
 * Holds a document whose element parameters dimensioning rules can filter by. The constructor is
 * private, so instances come only through Create, which wraps the given document as it is.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>The document whose elements' parameters dimensioning rules may filter elements by.</summary>
    public class SmartDimensionsAvailableParametersProvider
    {
        private readonly Document _doc;

        private SmartDimensionsAvailableParametersProvider(Document doc)
        {
            _doc = doc;
        }

        public static SmartDimensionsAvailableParametersProvider Create(Document doc)
        {
            return new SmartDimensionsAvailableParametersProvider(doc);
        }
    }
}
