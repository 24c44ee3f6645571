/*
 * Code-behind for the rules tree control. Each button forwards to the MainTreeViewModelProvider,
 * which checks AllowCreate and AllowEdit, so a button has no effect when its flag is off.
 */
using System.Windows;
using System.Windows.Controls;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
    public partial class DimensioningRulesView : UserControl
    {
        public DimensioningRulesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handlers expect the DataContext to be a MainTreeViewModelProvider; any other
        /// DataContext makes the cast throw.
        /// </summary>
        private MainTreeViewModelProvider Rules => (MainTreeViewModelProvider)DataContext;

        private void New_Click(object sender, RoutedEventArgs e) => Rules.Create("Rule");

        private void Delete_Click(object sender, RoutedEventArgs e) => Rules.DeleteSelected();

        private void Save_Click(object sender, RoutedEventArgs e) => Rules.SaveSelected();
    }
}
