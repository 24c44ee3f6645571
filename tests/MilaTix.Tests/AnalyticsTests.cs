/*
 * Checks the analytics event path without sending anything. Events are queued in a logger,
 * serialized by the sender and skipped by the static helper while metrics are off. The private
 * queue field, the sender type, its private Serialize method and the helper's private fields are
 * all reached through reflection. Renaming any of them therefore breaks these tests at run time,
 * not at compile time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MilaTix.DataAnalytics.GoogleAnalytics;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// Analytics events are built and queued here; nothing is sent (the queue never fills, and the
    /// metrics setting is off).
    /// </summary>
    public class AnalyticsTests
    {
        /// <summary>
        /// GetField returns null when the field is missing, so a rename shows up here as a
        /// NullReferenceException. The cast requires the queue to be a List of Ga4Event.
        /// </summary>
        private static List<Ga4Event> Queue(Ga4EventsLogger logger) =>
            (List<Ga4Event>)typeof(Ga4EventsLogger).GetField("ga4Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logger);

        [Fact]
        public void Logger_QueuesEvents_MergingRepeats_AndCleaningNames()
        {
            var logger = new Ga4EventsLogger("measurement", "secret", "client");
            // Two identical calls must merge: the queue keeps one ExportCmd entry whose Value
            // counts 2, not two separate entries.
            logger.AddEvent("ExportCmd", "RVT", "2024", "Tools", "1.0", (int)GA4_Event_Status.Success, "None");
            logger.AddEvent("ExportCmd", "RVT", "2024", "Tools", "1.0", (int)GA4_Event_Status.Success, "None");
            // The hyphen and the space in this name each come back as an underscore, giving a_b_c,
            // queued after the merged ExportCmd.
            logger.AddEvent("a-b c", "RVT", "2024", "Tools", "1.0", (int)GA4_Event_Status.Fail, "None");

            var queued = Queue(logger);
            Assert.Equal(new[] { ("ExportCmd", 2), ("a_b_c", 1) }, queued.Select(e => (e.Name, e.Value)));
            // A whitespace-only last argument is rejected with ArgumentNullException, even though
            // the string itself is not null.
            Assert.Throws<System.ArgumentNullException>(() => logger.AddEvent("x", "RVT", "2024", "Tools", "1.0", 1, " "));
        }

        [Fact]
        public void Sender_BuildsTheEventsPayload()
        {
            var senderType = typeof(Ga4EventsLogger).Assembly.GetType("MilaTix.DataAnalytics.GoogleAnalytics.Ga4EventsSender");
            // The sender is built through its public instance constructor with measurement id,
            // secret and client id; only the client id is read back from the payload.
            var sender = System.Activator.CreateInstance(senderType, BindingFlags.Public | BindingFlags.Instance, null, new object[] { "m", "s", "client-1" }, null);
            var json = (string)senderType.GetMethod("Serialize", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(sender, new object[] { new[] { new Ga4Event("ExportCmd", "RVT", "2024", "Tools", "1.0", 1, "None") { Value = 3 }, new Ga4Event("ExportCmd", "RVT", "2024", "Tools", "1.0", 1, "a\"b\\c") } });

            // The events keep their input order: index 0 carries Value 3 and status 1, and index 1
            // carries the text holding a quote and a backslash.
            var payload = Newtonsoft.Json.Linq.JObject.Parse(json);
            Assert.Equal("client-1", (string)payload["client_id"]);
            Assert.Equal("ExportCmd", (string)payload["events"][0]["name"]);
            Assert.Equal(3, (int)payload["events"][0]["params"]["value"]);
            Assert.Equal(1, (int)payload["events"][0]["params"]["status"]);
            // a quote or backslash in a text value stays inside its string
            Assert.Equal("a\"b\\c", (string)payload["events"][1]["params"]["additional_info"]);
        }

        [Fact]
        public void Helper_WithMetricsOff_TracksNothing()
        {
            // Both checks must be false here, so the initialize and send calls below are expected
            // to do nothing.
            Assert.False(Ga4Helper.AreMetricsAllowed());
            Assert.False(Ga4Helper.CanEnableGA());
            Ga4Helper.InitializeGA4Tracking("user", "GA4_MEASUREMENT_ID", "GA4_API_SECRET", "2024", "Tools", "1.0");
            // (SendCommandEventToGa names Ga4TrackerHelper, a WPF class Mono can't load; the event goes the same way.)
            Ga4Helper.SendSuccessEventToGa("ExportCmd");
            Ga4Helper.SendEvents();

            // The helper keeps a private static _instance. Its _ga4EventsLogger is still null
            // after initializing and sending, which shows that no logger was created while metrics
            // are off.
            var instance = typeof(Ga4Helper).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Null(typeof(Ga4Helper).GetField("_ga4EventsLogger", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instance));
        }
    }
}
