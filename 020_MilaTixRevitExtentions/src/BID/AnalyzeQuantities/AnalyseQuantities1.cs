namespace MilaTix.Revit.Extentions.BID.AnalyzeQuantities
{
    /// <summary>The quantity analysis the FormAnalyseQuantities1 dialog is opened for.</summary>
    public class AnalyseQuantities1
    {
    }
}
