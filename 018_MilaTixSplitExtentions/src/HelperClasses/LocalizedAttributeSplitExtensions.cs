/*
 * Builds an attribute description at read time by looking up the stored key and wrapping the
 * result in a fixed prefix and postfix.
 */
using System.ComponentModel;

namespace MilaTix.SplitExtentions.HelperClasses;

public class LocalizedAttributeSplitExtensions : DescriptionAttribute
{
    private readonly string _defaultValue;
    private string _postfix;
    private string _prefix;

    public LocalizedAttributeSplitExtensions(string displayNameKey, string defaultValue, string prefix,
        string postfix) : base(displayNameKey)
    {
        _defaultValue = defaultValue;
        _prefix = prefix;
        _postfix = postfix;
    }

    /// <summary>
    /// Empty prefix and postfix leave Description as the looked-up text alone.
    /// </summary>
    public LocalizedAttributeSplitExtensions(string displayNameKey, string defaultValue) : this(displayNameKey,
        defaultValue, "", "")
    {
    }

    /// <summary>
    /// DescriptionValue holds the key given to the base constructor; the default goes with it into
    /// the lookup.
    /// </summary>
    public override string Description =>
        _prefix + Ac.Mui.Localization.GetString(DescriptionValue, _defaultValue) + _postfix;
}
