using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.VB
{
    /// <summary>The quantity analysis a legend dialog works for: the application it works in.</summary>
    internal class AnalyzeQuantities
    {
        public UIApplication _uiApp;

        public AnalyzeQuantities(UIApplication uiApp) { _uiApp = uiApp; }
    }
}
