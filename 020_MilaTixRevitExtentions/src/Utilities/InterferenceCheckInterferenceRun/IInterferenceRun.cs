namespace MilaTix.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun
{
    /// <summary>The interference check run that filled a browser with clashing elements.</summary>
    public interface IInterferenceRun
    {
    }
}
