/*
 * Chains agent configuration through fixed phases: storage, then distributor, then embedded
 * licenses. Each step passes the current phase interface to a caller-supplied function, which must
 * return the next phase type, so the steps can only be chained in this order.
 */
using System;
using Sp.Agent.Configuration;

namespace Sp.Agent
{
    static class AgentConfigurationExtensions
    {
        public static IAgentDistributorsConfigurationPhase WithStorageConfiguration(
            this IAgentCommenceConfigurationPhase that,
            Func<IAgentCommenceConfigurationPhase, IAgentDistributorsConfigurationPhase> configureStorage) =>
            configureStorage(that);

        public static IAgentEmbeddedLicensesConfigurationPhase WithDistributorConfiguration(
            this IAgentDistributorsConfigurationPhase that,
            Func<IAgentDistributorsConfigurationPhase, IAgentEmbeddedLicensesConfigurationPhase> configureDistributor) =>
            configureDistributor(that);

        /// <summary>
        /// Each method just returns what its delegate produces and adds no checks of its own, so a
        /// null delegate throws at the call.
        /// </summary>
        public static IAgentCompletedConfigurationPhase WithEmbeddedLicensesConfiguration(
            this IAgentEmbeddedLicensesConfigurationPhase that,
            Func<IAgentEmbeddedLicensesConfigurationPhase, IAgentCompletedConfigurationPhase> configureEmbeddedLicenses) =>
            configureEmbeddedLicenses(that);
    }
}
