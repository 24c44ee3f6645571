using System.Windows.Controls;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// One-line bar over a repository manager: the configurations to pick from, and save, save as, rename and delete.
    /// </summary>
    public partial class ManageRepositoriesHorizontalOptionsView : UserControl
    {
        public ManageRepositoriesHorizontalOptionsView()
        {
            InitializeComponent();
        }
    }
}
