using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>Rule-parameter sets edited together in one form (up to three are shown).</summary>
    public class RuleParameterSetSet
    {
        public List<RuleParameterSet> Items { get; set; } = new List<RuleParameterSet>();
    }
}
