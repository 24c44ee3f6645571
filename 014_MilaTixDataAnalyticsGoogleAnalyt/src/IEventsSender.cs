/*
 * Send contract through which Ga4EventsLogger hands over a batch of events.
 */
using System.Collections.Generic;

namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    internal interface IEventsSender
    {
        void Send(IEnumerable<Ga4Event> ga4Events);
    }
}
