/*
 * Collects events in memory and merges equal ones by adding their counts. The batch goes to an
 * IEventsSender once enough has built up, or when Send is called. The string AddEvent trims and
 * cleans its values, builds a Ga4Event and hands it to the other AddEvent, which merges, counts
 * the call and may flush. Send clears the list and the counter after handing them over, so an
 * event goes out in at most one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    public class Ga4EventsLogger
    {
        private IEventsSender eventsSender;
        /// <summary>
        /// Number of AddEvent calls since the last Send, merged ones included.
        /// </summary>
        private int hitCounter;
        private List<Ga4Event> ga4Events = new List<Ga4Event>();
        private int maxHitCounter = 100;

        /// <summary>
        /// Lets the sender be supplied instead of built from credentials.
        /// </summary>
        private Ga4EventsLogger(IEventsSender eventsSender)
        {
            this.eventsSender = eventsSender;
        }

        public Ga4EventsLogger(string measurementId, string apiSecret, string clientId)
        {
            eventsSender = new Ga4EventsSender(measurementId, apiSecret, clientId);
        }

        public void AddEvent(string name, string platformName, string platformVersion, string applicationName, string applicationVersion, int status, string additionalInfo)
        {
            string First100(string value)
            {
                if (value.Length > 100)
                    return value.Substring(0, 100);
                return value;
            }

            // Every string needs visible text, additionalInfo included; Ga4Helper's default of
            // "None" meets this.
            if (string.IsNullOrWhiteSpace(name) ||
                string.IsNullOrWhiteSpace(platformName) ||
                string.IsNullOrWhiteSpace(platformVersion) ||
                string.IsNullOrWhiteSpace(applicationName) ||
                string.IsNullOrWhiteSpace(applicationVersion) ||
                string.IsNullOrWhiteSpace(additionalInfo))
            {
                throw new ArgumentNullException("All string arguments must be non-null, non-empty and non-white-space strings");
            }

            string first40Chars = name.Length <= 40 ? name : name.Substring(0, 40);
            // A name that starts with a letter and has at most 40 word characters is kept. Any
            // other name is cut to 40 characters and each non-word character becomes "_", so "page
            // view" becomes "page_view". A leading digit or underscore stays as it is.
            string modifiedName = Regex.IsMatch(name, @"^[a-zA-Z]\w{0,39}$") ? name : Regex.Replace(first40Chars, @"[\W]", "_");

            // Each remaining text value is cut to its first 100 characters.
            string first100PlatformName = First100(platformName);
            string first100PlatformVersion = First100(platformVersion);

            string first100ApplicationName = First100(applicationName);
            string first100ApplicationVersion = First100(applicationVersion);

            string first100AdditionalInfo = First100(additionalInfo);

            var ga4Event = new Ga4Event(modifiedName, first100PlatformName, first100PlatformVersion, first100ApplicationName, first100ApplicationVersion, status, first100AdditionalInfo);

            AddEvent(ga4Event);
        }

        public void AddEvent(Ga4Event ga4Event)
        {
            // Linear search with Equals, so the count is ignored and equal content merges.
            var existingEvent = ga4Events.FirstOrDefault(e => e.Equals(ga4Event));

            if (existingEvent != null)
            {
                existingEvent.Value += ga4Event.Value;
            }
            else
            {
                ga4Events.Add(ga4Event);
            }

            hitCounter++;
            // Flushes after 100 calls or once 20 distinct events are held, whichever comes first;
            // for example, 20 different names in a row flush on the 20th call.
            if (hitCounter >= maxHitCounter || ga4Events.Count >= 20)
            {
                Send();
            }
        }

        public void Send()
        {
            void Clear()
            {
                ga4Events.Clear();
                hitCounter = 0;
            }

            // Ga4EventsSender catches its own errors, so the batch is cleared even when the post
            // fails.
            eventsSender.Send(ga4Events);
            Clear();
        }
    }
}
