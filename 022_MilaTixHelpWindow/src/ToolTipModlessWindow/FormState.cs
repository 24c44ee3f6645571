/*
 * Base of a two-state toggle for the shared help view: each ChangeState acts on the window and
 * returns the opposite state.
 */
using System.Windows;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    internal abstract class FormState
    {
        protected Window _window;

        public abstract FormState ChangeState(Window callingWindow);

        public virtual bool IsShown()
        {
            return false;
        }

        protected FormState()
        {
        }
    }
}
