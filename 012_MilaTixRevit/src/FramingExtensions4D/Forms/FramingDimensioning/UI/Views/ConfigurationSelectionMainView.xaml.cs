/*
 * Code-behind of the picker window. The view model becomes the data context and the initializer
 * sets the window's position. OK closes the dialog only once a name is selected.
 */
using System.Windows;
using MilaTix.Common.UI.ViewInitialization.ViewInitiliazers;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
    /// <summary>
    /// Picks a configuration by name; ShowDialog gives true on OK with a selection.
    /// </summary>
    public partial class ConfigurationSelectionMainView : Window
    {
        public ConfigurationSelectionMainView(ConfigurationSelectionMainViewModel viewModel, ViewPositionInitializer initializer)
        {
            InitializeComponent();
            DataContext = viewModel;
            initializer.Initialize(this);
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, OK leaves DialogResult unset and the window stays open.
            if (((ConfigurationSelectionMainViewModel)DataContext).SelectedConfiguration != null)
                DialogResult = true;
        }
    }
}
