/*
 * Owns the single help view and toggles it through the FormState pair. The instance is created
 * lazily under a lock, and closing the help view sets it back to null, so the next access builds a
 * new view. Hide and ShowOrHide both just flip the state, so callers check IsShown before hiding.
 */
using System.ComponentModel;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    internal sealed class HelpWindowController
    {
        private static object _lockObject = new object();
        private static HelpWindowController _instance = null;
        private FormState _windowState;

        public static HelpWindowController Instance
        {
            get
            {
                lock (_lockObject)
                {
                    if (_instance == null)
                    {
                        _instance = new HelpWindowController();
                    }
                }
                return _instance;
            }
            set
            {
                lock (_lockObject)
                {
                    _instance = value;
                }
            }
        }

        private HelpWindowController()
        {
            var helpWindow = new TooltipModelessView();
            // Starts in ShowWindowState, so the view stays hidden and IsShown is false until the
            // first toggle.
            _windowState = new ShowWindowState(helpWindow);
            helpWindow.Closing += HelpWindow_Closing;
        }

        private void HelpWindow_Closing(object sender, CancelEventArgs e)
        {
            Instance = null;
        }

        public bool IsShown()
        {
            return _windowState.IsShown();
        }

        public void Hide(HelpWindowBase callingWindow)
        {
            _windowState = _windowState.ChangeState(callingWindow);
        }

        public void ShowOrHide(HelpWindowBase callingWindow)
        {
            _windowState = _windowState.ChangeState(callingWindow);
        }
    }
}
