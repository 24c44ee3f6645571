using System.Windows;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// The shared help panel: shows the help page of the control under the mouse and follows the tool window that
    /// opened it. HelpWindowController creates it hidden and shows or hides it.
    /// </summary>
    public partial class TooltipModelessView : Window
    {
        public TooltipModelessView()
        {
            InitializeComponent();
            DataContext = new TooltipModlessViewModel();
        }
    }
}
