namespace Sp.Agent
{
    /// <summary>
    /// Provides the details of the product.
    /// </summary>
    static class SpProduct
    {
        public const string Vendor = "PELRELIA";
        /// <summary>
        /// Name and Version together identify the product to the licensing agent.
        /// </summary>
        public const string Name = "TOOLS 4 BIM";
        public const string Version = "2024";
    }
}
