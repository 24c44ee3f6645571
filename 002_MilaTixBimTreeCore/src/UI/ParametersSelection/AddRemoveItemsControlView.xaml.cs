/*
 * Code-behind for a user control whose content comes only from its XAML, built by
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MilaTix.BimTreeCore.UI.ParametersSelection
{
    public partial class AddRemoveItemsControlView: UserControl
    {
        public AddRemoveItemsControlView()
        {
            InitializeComponent();
        }      
    }
}
