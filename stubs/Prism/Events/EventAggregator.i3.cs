// Stand-in for Prism's event aggregator (Prism.Events), which is not served here: events by type, each kept once per
// aggregator, with subscribers called on publish.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action) => _subscribers.Add(action);
        public void Unsubscribe(Action<TPayload> action) => _subscribers.Remove(action);
        public void Publish(TPayload payload)
        {
            foreach (var s in _subscribers.ToArray()) s(payload);
        }
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            if (!_events.TryGetValue(typeof(TEventType), out var e)) _events[typeof(TEventType)] = e = new TEventType();
            return (TEventType)e;
        }
    }
}
