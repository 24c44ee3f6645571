using System.Collections.Generic;
using System.Linq;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    public class GenericEmptyConfigsChecker<T>
    {
        /// <summary>
        /// True when there is no configuration to work with.
        /// </summary>
        public bool IsEmpty(IEnumerable<T> configurations)
        {
            return configurations == null || !configurations.Any(c => c != null);
        }
    }
}
