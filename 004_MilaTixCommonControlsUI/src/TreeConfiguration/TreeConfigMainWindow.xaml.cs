using System.Linq;
using System.Windows;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.ElementExtentions;

namespace MilaTix.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Window that edits one configuration as a tree: the configurations to pick from, save and the
    /// save as / rename / delete menu above, the tree of the configuration bound with BindCurrentConfig.
    /// </summary>
    public partial class TreeConfigMainWindow : Window
    {
        public TreeConfigMainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model of the configuration shown.
        /// </summary>
        public TreeWindowVM Nodes { get; private set; }
        public DocumentContainer DocHolder { get; set; }
        public string HelpUrl { get; set; }

        public void BindCurrentConfig(TreeWindowVM treeWindowVm)
        {
            Nodes = treeWindowVm;
            DataContext = treeWindowVm;
            tc.ItemsSource = treeWindowVm?.TreeNodes.SelectMany(n => n.Tabs).ToList();
            if (tc.Items.Count > 0) tc.SelectedIndex = 0;
        }

        public void HideTreeView()
        {
            treeView.Visibility = Visibility.Collapsed;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // an OK given a command (the tags window's) saves and closes through it, modal or not
            if (buttonOk.Command == null) DialogResult = true;
        }
    }
}
