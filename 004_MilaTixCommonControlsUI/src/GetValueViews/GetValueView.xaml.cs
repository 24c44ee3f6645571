using System.Windows;
using MilaTix.Common.UI.ViewInitialization.ViewInitiliazers;

namespace MilaTix.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// The value prompt; ShowDialog gives true when the value was accepted.
    /// </summary>
    public partial class GetValueView : Window
    {
        public GetValueView(GetValueViewModel viewModel, ViewPositionInitializer initializer)
        {
            InitializeComponent();
            DataContext = viewModel;
            initializer.Initialize(this);
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
