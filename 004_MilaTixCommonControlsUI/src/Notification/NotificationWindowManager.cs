using System;
using System.Globalization;
using System.IO;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.CommonControls.Notification
{
    /// <summary>
    /// Shows the maker's notifications at most once a day; the day of the last showing is kept in the tool's folder.
    /// No notification feed is published here, so there is never anything to show.
    /// </summary>
    public class NotificationWindowManager
    {
        private const string StampFileName = "LastNotification.txt";

        public void ShowWindowIfDayPassed()
        {
            var stamp = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder("", true), StampFileName);
            if (File.Exists(stamp) &&
                DateTime.TryParse(File.ReadAllText(stamp), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var last) &&
                DateTime.Now - last < TimeSpan.FromDays(1))
            {
                return;
            }
            File.WriteAllText(stamp, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
        }
    }
}
