/*
 * Two matching PreviewKeyDown handlers pass the pressed key to the SelectRowByKeyPress extension
 * on whichever DataGrid raised the event. Any exception from that call is swallowed inside the
 * handler.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MilaTix.Common.ExtensionMethods;

namespace MilaTix.BimTreeCore.UI.ParametersSelection
{
    public partial class SelectedParameterView : UserControl
    {
        public SelectedParameterView()
        {
            InitializeComponent();
        }

        private void AvailableParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A sender that is not a DataGrid is ignored. Only e.Key is passed on and
                // e.Handled stays unset, so the grid still receives the key.
                if (sender is DataGrid dataGrid)
                    dataGrid.SelectRowByKeyPress(e.Key);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void SelectedParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dataGrid)
                    dataGrid.SelectRowByKeyPress(e.Key);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
