/*
 * Prism event the chrome help button publishes with the window's Guid and its form function name.
 */
using System;
using Prism.Events;

namespace MilaTix.HelpWindow.Events
{
    public class PressWindowsChromeHelpButtonEvent : PubSubEvent<PressWindowsChromeHelpButtonPayload>
    {
    }

    public class PressWindowsChromeHelpButtonPayload : EventArgs
    {
        public Guid ViewId { get; set; }
        public string FormFunctionName { get; set; }

    }
}
