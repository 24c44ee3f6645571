using System.Windows;

namespace MilaTix.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// A configuration window: the configuration list with its commands above a tree of rules.
    /// </summary>
    public partial class TreeConfigMainWindow : Window
    {
        public TreeConfigMainWindow()
        {
            InitializeComponent();
        }
    }
}
