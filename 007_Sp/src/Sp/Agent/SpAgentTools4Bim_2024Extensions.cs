/*
 * Creates the agent's product context from the product name and version constants.
 */
using Sp.Agent.Configuration;

namespace Sp.Agent
{
    static class SpAgentTools4Bim_2024Extensions
    {
        public static IProductContext CreateTools4Bim_2024ProductContext(this IAgentContext that) =>
            that.ProductContextFor(SpProduct.Name, SpProduct.Version);
    }
}
