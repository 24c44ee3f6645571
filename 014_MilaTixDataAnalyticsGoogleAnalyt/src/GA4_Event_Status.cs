namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    /// <summary>The status sent with an event: its number is the event's status value.</summary>
    public enum GA4_Event_Status
    {
        Success = 1,
        Fail = 0
    }
}
