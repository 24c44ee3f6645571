/*
 * Holds one analytics event: five text fields, a status code and a count. Equality and hashing
 * cover every field except Value. Because of that, Ga4EventsLogger can find an earlier event with
 * the same content and add to its count instead of storing a duplicate.
 */
namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    public class Ga4Event
    {
        public string ApplicationName { get; }
        public string ApplicationVersion { get; }
        public string Name { get; }
        public string PlatformName { get; }
        public string PlatformVersion { get; }
        public string AdditionalInfo { get; }
        public int Status { get; }
        /// <summary>
        /// Number of occurrences. It starts at 1 and grows when equal events are merged. It can
        /// change without affecting Equals or GetHashCode.
        /// </summary>
        public int Value { get; set; } = 1;

        public Ga4Event(string name, string platformName, string platformVersion, string applicationName, string applicationVersion, int status, string additionalInfo)
        {
            Name = name;
            PlatformName = platformName;
            PlatformVersion = platformVersion;
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            Status = status;
            AdditionalInfo = additionalInfo;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            Ga4Event otherEvent = (Ga4Event)obj;

            return Name == otherEvent.Name &&
                   PlatformName == otherEvent.PlatformName &&
                   PlatformVersion == otherEvent.PlatformVersion &&
                   ApplicationName == otherEvent.ApplicationName &&
                   ApplicationVersion == otherEvent.ApplicationVersion &&
                   AdditionalInfo == otherEvent.AdditionalInfo &&
                   Status == otherEvent.Status;
        }

        public override int GetHashCode()
        {
            // Fields are joined with no separator, so events that split the same text differently
            // across fields share a hash; Equals still tells them apart.
            string stringToHash = $"{Name}{PlatformName}{PlatformVersion}{ApplicationName}{ApplicationVersion}{AdditionalInfo}{Status}";

            return stringToHash.GetHashCode();
        }
    }
}
