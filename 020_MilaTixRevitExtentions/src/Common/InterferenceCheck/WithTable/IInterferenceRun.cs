namespace MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    /// <summary>The interference check run (with relation tables) that filled a browser with clashing elements.</summary>
    public interface IInterferenceRun
    {
    }
}
