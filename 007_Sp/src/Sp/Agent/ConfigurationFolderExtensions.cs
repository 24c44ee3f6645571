using System.Linq;
using Sp.Agent.Storage.Internal;

namespace Sp.Agent
{
    /// <summary>
    /// Single() throws unless exactly one configuration store is registered, so zero or several
    /// stores make this fail.
    /// </summary>
    static class ConfigurationFolderExtensions
    {
        /// <summary>
        /// Programmatically gets the name of the folder that has a name that suffices the specified configuration name.
        /// </summary>
        /// <param name="that">The context for the Agent.</param>
        /// <param name="configurationName">The name that identifies the configuration.</param>
        /// <returns>The name of the folder.</returns>
        public static string GetConfigurationFolder(this IProductContext that, string configurationName) =>
            that.Stores.Configuration().All().Single().GetFolder(configurationName);
    }
}
