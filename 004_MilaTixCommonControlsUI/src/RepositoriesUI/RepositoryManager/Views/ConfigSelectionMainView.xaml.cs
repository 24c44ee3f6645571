using System.Windows;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// Picks one configuration; ShowDialog gives true on OK.
    /// </summary>
    public partial class ConfigSelectionMainView : Window
    {
        public ConfigSelectionMainView()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
