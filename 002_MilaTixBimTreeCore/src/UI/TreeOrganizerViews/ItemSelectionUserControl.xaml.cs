using System.Windows.Controls;

namespace MilaTix.BimTreeCore.UI.TreeOrganizerViews
{
    /// <summary>
    /// A filter box over the list of items to pick from, as in TreeOrganizerMainView.
    /// </summary>
    public partial class ItemSelectionUserControl : UserControl
    {
        public ItemSelectionUserControl()
        {
            InitializeComponent();
        }
    }
}
