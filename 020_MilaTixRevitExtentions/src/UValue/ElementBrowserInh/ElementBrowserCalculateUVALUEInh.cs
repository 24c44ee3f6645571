using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>The element browser of the U-value dialog: its columns are those of the U-value settings file.</summary>
    public class ElementBrowserCalculateUVALUEInh : ElementBrowser
    {
        public ElementBrowserCalculateUVALUEInh(string selectedParameterFileName)
        {
            Init(selectedParameterFileName);
        }
    }
}
