/*
 * Lists the dimensioning rules stored as XML files in one folder. Each Get call builds a new file
 * repository over the folder and reads the files again, so changes on disk show up on the next
 * call.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace MilaTix.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>The dimensioning configurations (rules) of a folder, as a view rule chooses among them.</summary>
    public class SmartDimensionConfigurationRepository
    {
        private readonly string _folder;
        private readonly Document _doc;

        public SmartDimensionConfigurationRepository(string folder, Document doc)
        {
            _folder = folder;
            _doc = doc;
        }

        public List<ElementMeasureRule> Get()
        {
            // Rules come back in file-path order, and files that fail to deserialize are left out.
            return new ConfigurationFileRepository<ElementMeasureRule>(_folder).Get();
        }
    }
}
