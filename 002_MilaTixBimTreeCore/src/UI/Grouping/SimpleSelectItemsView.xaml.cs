/*
 * Code-behind for a user control that calls Preloader.Load before InitializeComponent builds its
 * XAML content.
 */
using System.Windows.Controls;

namespace MilaTix.BimTreeCore.UI.Grouping
{
    public partial class SimpleSelectItemsView : UserControl
    {
        public SimpleSelectItemsView()
        {
            Wpf.Preload.Preloader.Load();

            InitializeComponent();
        }
    }
}
