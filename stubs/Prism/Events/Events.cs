// Stand-in for the Prism library's event aggregator (Prism.Events): typed events that views and view models publish
// and subscribe to. Only the members the program calls. Not the real library.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public abstract class EventBase { }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action) => _subscribers.Add(action);

        public void Publish(TPayload payload)
        {
            foreach (var s in _subscribers.ToArray()) s(payload);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// One instance of each event type per aggregator.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            if (!_events.TryGetValue(typeof(TEventType), out var e))
                _events[typeof(TEventType)] = e = new TEventType();
            return (TEventType)e;
        }
    }
}
