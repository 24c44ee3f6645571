/*
 * State while the help view is visible: IsShown is true, and the next toggle detaches the view
 * from its owner, hides it and returns ShowWindowState.
 */
using System.Windows;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    internal class HideWindowState : FormState
    {
        public HideWindowState(Window window)
        {
            _window = window;
        }

        public override FormState ChangeState(Window callingWindow)
        {
            _window.Owner = null;
            _window.Hide();
            return new ShowWindowState(_window);
        }

        public override bool IsShown()
        {
            return true;
        }
    }
}
