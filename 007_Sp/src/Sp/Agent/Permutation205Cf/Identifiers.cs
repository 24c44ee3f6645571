namespace Sp.Agent.Permutation205Cf
{
    /// <summary>
    /// Provides the unique identifier of the permutation.
    /// </summary>
    static class Identifiers
    {
        /// <summary>
        /// The namespace and folder names carry this same code.
        /// </summary>
        public const string ShortCode = "205cf";
    }
}
