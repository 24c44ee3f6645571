using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Ac.Mui;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.SmartViews.SheetConfiguration
{
    /// <summary>
    /// The sheet configurations, in the tool's "Sheets\Sheet Configurations" folder; a default one (with the
    /// document's first title block and viewport type) is written when there is none.
    /// </summary>
    public class SheetConfigurationRepository : GenericRepository<SheetConfigurationWorkShopManager>
    {
        private SheetConfigurationRepository()
            : base(false)
        {
        }

        public static SheetConfigurationRepository GetRepository(Document doc)
        {
            var repository = new SheetConfigurationRepository();
            repository.Init();
            if (!repository.Configurations.Any())
            {
                var configuration = new SheetConfigurationWorkShopManager { ConfigurationName = Localization.GetString("DefaultConfiguration") };
                configuration.LayoutRules.InitNewDefaultValues(doc);
                configuration.Persist(repository.GetPath());
                repository.ReLoad();
            }
            foreach (var configuration in repository.Configurations.Select(c => c.Item))
            {
                configuration.LayoutRules.InitTitleblockValues(doc);
                configuration.LayoutRules.InitViewportTypeValues(doc);
                configuration.LayoutRules.InitLayoutDirectionValues();
            }
            return repository;
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }

        public static string GetPathToConfigs()
        {
            return ApplicationData.GetApplicationDataAndToolFolder(Path.Combine("Sheets", "Sheet Configurations"), true);
        }
    }
}
