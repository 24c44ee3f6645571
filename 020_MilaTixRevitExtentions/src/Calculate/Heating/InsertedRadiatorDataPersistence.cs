using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Persistence;

namespace MilaTix.Revit.Extentions.Calculate.Heating
{
    /// <summary>Which radiator was inserted under which window (by unique ids), kept in the model.</summary>
    public class InsertedRadiatorDataPersistence : ProjectInfoPersistence
    {
        public const string ParameterName = "Inserted Radiators";

        public InsertedRadiatorDataPersistence(Document document) : base(document, ParameterName) { }

        public List<DocumentInfo> LinkedDocuments { get; private set; }

        /// <summary>The record of the document, read from the model when read is set.</summary>
        public static InsertedRadiatorDataPersistence Init(Document document, List<DocumentInfo> linkedDocuments, bool read)
        {
            var persistence = new InsertedRadiatorDataPersistence(document) { LinkedDocuments = linkedDocuments };
            if (read) persistence.Deserialize();
            return persistence;
        }
    }
}
