/*
 * Keeps one shared tracker for the process. The first InitializeGA4Tracking call creates it, asks
 * CanEnableGA whether tracking is allowed, and only then builds the events logger. The static Send
 * methods route events to that instance, which drops an event whose name equals the previous one
 * until ClearCurrentEventName resets it. SendEvents flushes what the logger holds. When tracking
 * is not allowed no logger exists, so sends do nothing.
 */
using System;
using System.Xml;
using static System.Environment;

using MilaTix.ElementUtils;

namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    public class Ga4Helper
    {
        /// <summary>
        /// Created by the first InitializeGA4Tracking call and never reset here.
        /// </summary>
        private static Ga4Helper _instance = null;
        private string _platformVersion;
        private string _applicationName;
        private string _applicationVersion;
        private string _ga4ApiSecret;
        private Ga4Config _ga4Config;
        private Ga4EventsLogger _ga4EventsLogger;
        private bool _isGA4Enabled = false;
        /// <summary>
        /// Key of the AppDomain data slot that must hold true before metrics are sent.
        /// </summary>
        public static string SmartDockAllowMetricsDomainKey = "SmartDockAllowMetricsDomainValue";
        private string _platformName = "RVT";
        private string _ga4MeasurementId = string.Empty;
        /// <summary>
        /// Name of the last event passed on; the same name again is skipped until this is cleared.
        /// </summary>
        private string _currentEventName = string.Empty;

        public Ga4Helper()
        {
        }

        public static void InitializeGA4Tracking(string ga4UserId, string ga4MeasurementId, string ga4ApiSecret, string platformVersion, string applicationName, string applicationVersion)
        {
            // Later calls ignore their arguments and only clear the last event name.
            if (_instance == null)
                _instance = new Ga4Helper();
            else
            {
                _instance._currentEventName = string.Empty;
                return;
            }

            _instance._isGA4Enabled = false;

            // Only the first call decides. If tracking is refused, _isGA4Enabled stays false and
            // no logger is made.
            if (CanEnableGA() is true)
            {
                _instance._isGA4Enabled = true;
                _instance.InitializeUsageAnalytic(ga4UserId, ga4MeasurementId, ga4ApiSecret, platformVersion, applicationName, applicationVersion);
            }
        }

        private void InitializeUsageAnalytic(string ga4UserId, string ga4MeasurementId, string ga4ApiSecret, string platformVersion, string applicationName, string applicationVersion)
        {
            SetupGa4(platformVersion, applicationName, applicationVersion, ga4MeasurementId, ga4ApiSecret);

            _ga4Config = new Ga4Config()
            {
                Ga4UserId = ga4UserId
            };

            // Ga4Enabled starts true and nothing here changes it, so this branch runs whenever
            // tracking was allowed.
            if (_ga4Config.Ga4Enabled)
            {
                var clientId = _ga4Config.Ga4UserId;

                // Without a user id, a new random GUID becomes the client id.
                if (string.IsNullOrEmpty(clientId))
                {
                    clientId = Guid.NewGuid().ToString();
                    _ga4Config.Ga4UserId = clientId;
                    _ga4Config.Save();
                }

                _ga4EventsLogger = new Ga4EventsLogger(_ga4MeasurementId, _ga4ApiSecret, _ga4Config.Ga4UserId);
            }
        }

        private void SetupGa4(string platformVersion, string applicationName, string applicationVersion, string ga4_measurementId, string ga4_apiSecret)
        {
            _platformVersion = platformVersion;
            _applicationName = applicationName;
            _applicationVersion = applicationVersion;
            _ga4MeasurementId = ga4_measurementId;
            _ga4ApiSecret = ga4_apiSecret;
        }

        private void SendEventToGa(string eventName, int status, string additionalInfo = "None")
        {
            try
            {
                // Equal consecutive names collapse into one event. The name is recorded even when
                // no logger exists. Errors from AddEvent, such as a rejected blank string, are
                // caught and dropped so they do not reach the caller.
                if (_currentEventName != eventName)
                {
                    _ga4EventsLogger?.AddEvent(eventName, _platformName, _platformVersion, _applicationName, _applicationVersion, status, additionalInfo);
                    _instance._currentEventName = eventName;
                }
            }
            catch
            {
            }
        }

        public static void SendSuccessEventToGa(string eventName, string additionalInfo = "None")
        {
            // Does not check _isGA4Enabled. When tracking is off, _ga4EventsLogger is null and
            // nothing is added.
            _instance?.SendEventToGa(eventName, (int)GA4_Event_Status.Success, additionalInfo);
        }

        public static void SendFailedEventToGa(string eventName, string additionalInfo = "None")
        {
            _instance?.SendEventToGa(eventName, (int)GA4_Event_Status.Fail, additionalInfo);
        }

        public static void SendCommandEventToGa(string eventName, string result, string additionalInfo = "None")
        {
            if (_instance?._isGA4Enabled != true)
                return;

            // Formats the name as a command, for example "cSave" to "SaveCmd". Any result other
            // than exactly "Succeeded" is reported as a failure.
            eventName = Ga4TrackerHelper.FormatCommandName(eventName);
            if (result != "Succeeded")
            {
                SendFailedEventToGa(eventName, additionalInfo);
            }
            else
            {
                SendSuccessEventToGa(eventName, additionalInfo);
            }
        }

        public static void SendEvents()
        {
            if (_instance?._isGA4Enabled != true)
                return;

            // The logger is null when config disables tracking, so nothing is sent.
            _instance._ga4EventsLogger?.Send();
        }

        public static bool CanEnableGA()
        {
            // A missing, null or non-boolean slot value means no, as AreMetricsAllowed returns
            // false for each.
            bool canEnableGA = AreMetricsAllowed();
            if (canEnableGA == false)
            {
                return false;
            }

            try
            {
                // The Email of the last ClientInfo element decides. If the file is missing or
                // unreadable, or an Email node is absent, the exception is swallowed and the
                // answer stays true from the slot check.
                string clientInfoFilePath = Environment.GetFolderPath(SpecialFolder.ApplicationData) + "/TOOlS 4 BIM/Dock/ClientInfo2019.xml";
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(clientInfoFilePath);
                var email = "";
                foreach (XmlNode item in xmlDoc.SelectNodes("//ClientInfo"))
                {
                    email = item.SelectSingleNode("Email").InnerText;
                }

                email = email.ToLowerInvariant();
                // After lowering case, the address is allowed if it is one of the two listed
                // accounts or contains none of the three listed domains; an empty address passes.
                canEnableGA = email.Equals("accounts@vendor.example") || email.Equals("accounts@partner.example") || (!email.Contains(@"@vendor.example") && !email.Contains(@"@group.example") && !email.Contains(@"@group-intl.example"));
            }
            catch
            {
            }

            return canEnableGA;
        }

        public static bool AreMetricsAllowed()
        {
            try
            {
                object allowMetricsDomainValue = AppDomain.CurrentDomain.GetData(SmartDockAllowMetricsDomainKey);
                if (allowMetricsDomainValue == null)
                {
                    return false;
                }

                // A value that is not a bool throws here and falls through to false.
                return (bool)allowMetricsDomainValue;
            }
            catch
            {
            }
            return false;
        }

        public static void ClearCurrentEventName()
        {
            // Reads _instance without a null check, so InitializeGA4Tracking must have run first.
            _instance._currentEventName = string.Empty;
        }
    }
}
