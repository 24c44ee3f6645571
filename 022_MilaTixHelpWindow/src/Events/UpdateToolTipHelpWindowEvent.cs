/*
 * Prism event carrying a help key; a non-empty key makes the tooltip view model reload its page.
 */
using System;
using Prism.Events;

namespace MilaTix.HelpWindow.Events
{
    public class UpdateToolTipHelpWindowEvent : PubSubEvent<UpdateToolTipHelpWindowPayload>
    {
    }

    public class UpdateToolTipHelpWindowPayload : EventArgs
    {
        public string HelpKey { get; set; }
    }
}
