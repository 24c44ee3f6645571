/*
 * Prism pub/sub event carrying the main window's size and position; the tooltip view model copies
 * Left and Top from it.
 */
using System;
using Prism.Events;

namespace MilaTix.HelpWindow.Events
{
    public class MainWindowLocationChangedEvent : PubSubEvent<MainWindowLocationChangedPayload>
    {
    }

    public class MainWindowLocationChangedPayload : EventArgs
    {
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
    }
}
