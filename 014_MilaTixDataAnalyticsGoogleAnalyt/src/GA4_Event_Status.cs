namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// The status sent with an analytics event.
    /// </summary>
    public enum GA4_Event_Status
    {
        Success = 1,
        Fail = 0
    }
}
