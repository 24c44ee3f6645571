/*
 * Code-behind for a user control that only builds its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MilaTix.BimTreeCore.UI.ParametersSelection
{
    public partial class OrderItemsControlView: UserControl
    {
        public OrderItemsControlView()
        {
            InitializeComponent();
        }
    }
}
