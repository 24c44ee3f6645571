/*
 * Stores and loads quick-hide configurations as XML. The storage folder is chosen per category
 * set: one folder named after a single category, or a shared "MultiCategories" folder otherwise.
 * The repository factory wires the XML directory repository, the available-configs provider, the
 * current-repository provider and a default-settings factory into an initialized
 * RepositoryManager. QuickHideSettings.GetCurrentConnfig rebuilds the same path and
 * current-repository provider without a manager. DefaultQuickHideSettingsFactory supplies the
 * fallback configuration, which groups by category, family name and type name.
 */
using Autodesk.Revit.DB;
using MilaTix.BimCore.Enums;
using MilaTix.CommonControls.Services;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using MilaTix.Repository.Configuration;
using MilaTix.Repository.Configuration.Interfaces;
using MilaTix.Repository.Data.Factory.Implemantations;
using MilaTix.Repository.Data.Factory.Interfaces;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Utilities;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MilaTix.BimTreeCore.Persistance.QuickHide
{
    public class QuickHideSettingRepositoryFactory : IQuickHideSettingsRepositoryFactory
    {        
        IEventAggregator _eventAggregator;
        public QuickHideSettingRepositoryFactory(IEventAggregator eventAggregator)
        {            
            _eventAggregator = eventAggregator;
        }

        public RepositoryManager<QuickHideSettings> Construct(List<BuiltInCategory> bics)
        {
            // A null list, an empty list or one with several categories all share
            // "MultiCategories". A list holding only OST_Walls uses a folder named "OST_Walls".
            var toolIdEvidance = bics?.Count == 1 ? bics[0].ToString() : "MultiCategories";
            var appPath = AppDomainUtils.ApplicationData.GetFolderInApplicationDataAndToolFolder(toolIdEvidance, true);
            // The folder is the starting personal path, and the stored location comes from
            // GetActiveLocation. GetCurrentConnfig computes it the same way, so a change here must
            // be made there too, or the two will read different folders.
            string repositoryPath = ConfigurePathsController.Create()
                .SetInitialPersonalPath(appPath)
                .GetActiveLocation();

            var xmlDirRepo = new XmlDirectoryRepository<QuickHideSettings>(
            repositoryPath,
            new XmlFullReaderFactory<QuickHideSettings>());

            var filesystemRepoFactory = new XmlRepositoryFullReaderFactory<QuickHideSettings>();
            var filesystemConfigProvider = new AvailableConfigsProvider<QuickHideSettings>(repositoryPath, filesystemRepoFactory, true);
            var currentRepositoryProvider = new CurrentRepositoryProvider<QuickHideSettings>(xmlDirRepo, new XmlRepositoryFullReaderFactory<Repository.Configuration.CurrentRepository>());
            var repoManager = new RepositoryManager<QuickHideSettings>(repositoryPath,
                currentRepositoryProvider,
                filesystemConfigProvider,
                new GenericEmptyConfigsChecker<QuickHideSettings>(),
                new DefaultQuickHideSettingsFactory(bics?.ToList() ?? new List<BuiltInCategory>()),
                xmlDirRepo,
                filesystemRepoFactory,
                _eventAggregator,
                true);
            // The manager is initialized before it is handed out, so callers receive it ready to
            // use.
            repoManager.Initialize();
            return repoManager;
        }
    }
    public class QuickHideSettings : IConfiguration
    {        
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        /// <summary>
        /// Reads the current configuration for the categories without building a RepositoryManager,
        /// passing a default factory built from the same categories. Unlike the repository factory,
        /// this passes bics through as given, with no copy and no null replacement.
        /// </summary>
        public static QuickHideSettings GetCurrentConnfig(List<BuiltInCategory> bics)
        {
            var toolIdEvidance = bics?.Count == 1 ? bics[0].ToString() : "MultiCategories";
            var appPath = AppDomainUtils.ApplicationData.GetFolderInApplicationDataAndToolFolder(toolIdEvidance, true);
            var repositoryPath = ConfigurePathsController.Create()
                .SetInitialPersonalPath(appPath)
                .GetActiveLocation();

            var xmlDirRepo = new XmlDirectoryRepository<QuickHideSettings>(
            repositoryPath,
            new XmlFullReaderFactory<QuickHideSettings>());

            var configProvider = new CurrentRepositoryProvider<QuickHideSettings>(
                xmlDirRepo,
                new XmlRepositoryFullReaderFactory<Repository.Configuration.CurrentRepository>());

            return configProvider.GetCurrentRepository(new DefaultQuickHideSettingsFactory(bics));
        }

        /// <summary>
        /// Holds parameter identifier strings in the same "{name}-{source}--1-{numeric id}" form
        /// that the BIM tree settings use, but as plain strings rather than ParamInfoUidDto values.
        /// </summary>
        public List<string> GroupingParameterGuids { get; set; } = new List<string>();

        public List<BuiltInCategory> BuiltInCategories { get; set; } = new List<BuiltInCategory>();
    }

    /// <summary>
    /// Produces the one default quick-hide configuration under a fixed name and GUID.
    /// </summary>
    public class DefaultQuickHideSettingsFactory : IFactory<List<QuickHideSettings>>
    {
        public List<BuiltInCategory> Bics { get; set; }
        
        public DefaultQuickHideSettingsFactory(List<BuiltInCategory> bics)
        {
            Bics = bics;
        }

        public List<QuickHideSettings> Construct()
        {
            List<QuickHideSettings> result = new List<QuickHideSettings>();
            QuickHideSettings settings = new QuickHideSettings();
            settings.ConfigurationName = "Default Configuration";
            settings.GUID = "56994CB6-E96F-4548-BD2E-F1B2C0E75A28";
            // The default shares the caller's category list rather than copying it.
            settings.BuiltInCategories = Bics;
            AddDefaultCommon(settings);
            result.Add(settings);

            return result;
        }
        private void AddDefaultCommon(QuickHideSettings settings)
        {
            // The order set here, category, then family name, then type name, is the grouping
            // order stored in the default. Category uses the Instance source, while the two name
            // parameters use Type.
            settings.GroupingParameterGuids.Add(
                $"{BuiltInParameter.ELEM_CATEGORY_PARAM}-{ParameterSource.Instance}-{-1}-{(long)BuiltInParameter.ELEM_CATEGORY_PARAM}"); //Category
            settings.GroupingParameterGuids.Add(
                $"{BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM}-{ParameterSource.Type}-{-1}-{(long)BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM}"); //Family Name
            settings.GroupingParameterGuids.Add(
                $"{BuiltInParameter.SYMBOL_NAME_PARAM}-{ParameterSource.Type}-{-1}-{(long)BuiltInParameter.SYMBOL_NAME_PARAM}"); //Type Name

        }
    }
}
