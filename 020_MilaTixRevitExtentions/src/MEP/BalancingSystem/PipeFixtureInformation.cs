using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    /// <summary>The sprinklers and plumbing fixtures downstream of an element of a piping system.</summary>
    public class PipeFixtureInformation
    {
        /// <summary>How many there are (each occurrence counts).</summary>
        public int SK;
        /// <summary>Their element ids, each once.</summary>
        public List<long> FixturIdList = new List<long>();
    }
}
