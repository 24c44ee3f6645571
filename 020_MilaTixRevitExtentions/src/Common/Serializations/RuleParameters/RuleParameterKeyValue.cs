namespace MilaTix.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>One choice of a rule parameter's pick list: the stored key and the text shown.</summary>
    public class RuleParameterKeyValue
    {
        public RuleParameterKeyValue() { }
        public RuleParameterKeyValue(string key, string value) { Key = key; Value = value; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
