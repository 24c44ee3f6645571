/*
 * Code-behind for a user control with no logic beyond building its XAML content in
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MilaTix.BimTreeCore.UI.ParametersSelection
{
    public partial class OrderItemsControlHorizontalView : UserControl
    {
        public OrderItemsControlHorizontalView()
        {
            InitializeComponent();
        }
    }
}
