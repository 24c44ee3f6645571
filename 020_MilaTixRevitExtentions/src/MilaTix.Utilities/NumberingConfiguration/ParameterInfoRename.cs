using MilaTix.ElementExtentions;

namespace MilaTix.Utilities.NumberingConfiguration
{
    /// <summary>A parameter whose value goes into a composed name, between a prefix and a postfix.</summary>
    public class ParameterInfoRename
    {
        public ParameterInfoRename()
        {
        }

        public ParameterInfoRename(string prefix, string postfix, ParameterInfo parameterInfo)
        {
            Prefix = prefix;
            Postfix = postfix;
            ParameterInfo = parameterInfo;
        }

        public string Prefix { get; set; }
        public string Postfix { get; set; }
        public ParameterInfo ParameterInfo { get; set; }
    }
}
