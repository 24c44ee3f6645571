using System.Windows.Controls;

namespace MilaTix.BimTreeCore.UI.QuickHide.Views
{
    /// <summary>
    /// The element tree of the quick-hide pane, below its repository bar.
    /// </summary>
    public partial class QuickHideTreeView : UserControl
    {
        public QuickHideTreeView()
        {
            InitializeComponent();
        }
    }
}
