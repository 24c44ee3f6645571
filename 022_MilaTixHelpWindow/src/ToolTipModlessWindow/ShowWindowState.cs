/*
 * State while the help view is hidden, with IsShown false: the next toggle makes the calling
 * window its owner, shows the view and returns HideWindowState.
 */
using System.Windows;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    internal class ShowWindowState : FormState
    {
        public ShowWindowState(Window window)
        {
            _window = window;
        }

        public override FormState ChangeState(Window callingWindow)
        {
            _window.Owner = callingWindow;
            _window.Show();
            return new HideWindowState(_window);
        }
    }
}
