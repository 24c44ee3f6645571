using Prism.Events;

namespace MilaTix.Wpf.Common
{
    /// <summary>
    /// The one event bus shared by all windows of the program (help button presses, help keys, window moves).
    /// </summary>
    public static class EventAggregatorProvider
    {
        private static readonly IEventAggregator _global = new EventAggregator();

        public static IEventAggregator GetGlobalEventAggregator()
        {
            return _global;
        }
    }
}
