namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A smart-details rule: what to insert and around which elements. The element searchers
    /// read it.
    /// </summary>
    public class SDRule
    {
    }
}
