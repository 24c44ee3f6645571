using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;

namespace MilaTix.BimTreeCore.Persistance.QuickHide
{
    /// <summary>
    /// Makes the manager of the quick-hide configurations kept for these categories.
    /// </summary>
    public interface IQuickHideSettingsRepositoryFactory
    {
        RepositoryManager<QuickHideSettings> Construct(List<BuiltInCategory> bics);
    }
}
