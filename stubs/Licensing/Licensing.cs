// Stand-in for the licence server's client libraries (Sp.Agent.*, Slps.*). There is no licence server here: every
// feature check is refused with NotLicensedException. No key, setting or date passes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace Slps.Engine.Execution.Internal
{
    public static class ExecutionServices
    {
        /// <summary>Runs a protected routine for a feature; with no licence server, the feature is never licensed.</summary>
        public static object ExecuteMethod(object instance, string featureId, string productId, object[] arguments, Type[] typeArguments, Type[] parameterTypes)
        {
            throw new Sp.Agent.Execution.NotLicensedException(featureId);
        }
    }
}

namespace Sp.Agent.Execution
{
    public class NotLicensedException : Exception
    {
        public NotLicensedException(string feature) : base("The feature is not licensed.") { Feature = feature; }
        public string Feature { get; }
    }
}

namespace Sp.Agent.Configuration
{
    public interface IAgentCommenceConfigurationPhase { }
    public interface IAgentDistributorsConfigurationPhase { }
    public interface IAgentEmbeddedLicensesConfigurationPhase { }
    public interface IAgentCompletedConfigurationPhase { }

    public interface IAgentContext
    {
        Sp.Agent.IProductContext ProductContextFor(string productName, string productVersion);
    }

    public static class LocalStoreInitialization
    {
        /// <summary>Creates the store folder; access rights are the machine's own.</summary>
        public static void EnsureExistsAndConfigureAccessFor(SecurityIdentifier sid, DirectoryInfo directory) => directory.Create();
    }
}

namespace Sp.Agent.Storage.Internal
{
    public interface IConfigurationStore
    {
        string GetFolder(string configurationName);
    }

    public interface IStoreSet<T>
    {
        IEnumerable<T> All();
    }

    public static class StoresExtensions
    {
        public static IStoreSet<IConfigurationStore> Configuration(this Sp.Agent.IProductStores stores) => stores.ConfigurationStores;
    }
}

namespace Sp.Agent
{
    public interface IProductStores
    {
        Storage.Internal.IStoreSet<Storage.Internal.IConfigurationStore> ConfigurationStores { get; }
    }

    public interface IProductContext
    {
        IProductStores Stores { get; }
    }

    /// <summary>The licence agent: with no licence server its stores are never initialised and nothing is acquired.</summary>
    public static class SpAgent
    {
        public static AgentConfiguration Configuration { get; } = new AgentConfiguration();
        public static AgentDistributed Distributed { get; } = new AgentDistributed();

        public class AgentConfiguration
        {
            public void VerifyStoresInitialized() => throw new InvalidOperationException("The licence stores are not initialised: no licence server is present.");
            public void InitializeSharedLicenseStorage() => throw new InvalidOperationException("No licence server is present.");
        }

        public class AgentDistributed
        {
            public void Acquire(Func<IEnumerable<string>, IEnumerable<string>> selectFeatures) => throw new InvalidOperationException("No licence server is present.");
        }
    }
}
