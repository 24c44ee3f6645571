/*
 * Payload-less Prism event; the tooltip view model answers it by syncing offline help content.
 */
using Prism.Events;

namespace MilaTix.HelpWindow.Events;

public class PressWindowsChromeSyncButtonEvent : PubSubEvent
{
}
