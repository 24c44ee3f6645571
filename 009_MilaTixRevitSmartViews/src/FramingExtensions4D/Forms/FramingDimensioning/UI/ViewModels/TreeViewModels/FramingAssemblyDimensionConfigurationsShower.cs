using System;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public static class FramingAssemblyDimensionConfigurationsShower
    {
        /// <summary>Builds the dimensioning rules tree that the view configuration window shows.</summary>
        public static Func<MainTreeViewModelProvider> GetDimensioningViewModel { get; set; }
    }
}
