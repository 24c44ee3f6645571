using System.Windows;
using MilaTix.Wpf.Extensions.Base;

namespace MilaTix.BimTreeCore.ViewModels.BIM
{
    /// <summary>
    /// View model of the quick-hide pane. With a parent view it is loaded when the pane loads; without one, as soon
    /// as the pane gets it.
    /// </summary>
    public class QuickHideRepresenterModel : ViewModelBaseWithUIValidation
    {
        public FrameworkElement ParentView { get; set; }
    }
}
