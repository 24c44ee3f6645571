// Stand-in for Prism's event bus (Prism.Events, not served here): an aggregator hands out one event object per
// event type; subscribers are called in subscription order on the publishing thread. Only the members the program
// calls.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                {
                    e = new TEventType();
                    _events[typeof(TEventType)] = e;
                }
                return (TEventType)e;
            }
        }
    }

    /// <summary>Holds the subscribers of one event type.</summary>
    public abstract class EventBase
    {
        private readonly List<Delegate> _subscribers = new List<Delegate>();

        protected void Add(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_subscribers) _subscribers.Add(action);
        }

        protected void Remove(Delegate action)
        {
            lock (_subscribers) _subscribers.Remove(action);
        }

        /// <summary>A copy, so a subscriber may unsubscribe while the event is being published.</summary>
        protected Delegate[] Subscribers()
        {
            lock (_subscribers) return _subscribers.ToArray();
        }
    }

    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => Add(action);

        public void Unsubscribe(Action action) => Remove(action);

        public void Publish()
        {
            foreach (Action a in Subscribers()) a();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => Add(action);

        public void Unsubscribe(Action<TPayload> action) => Remove(action);

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> a in Subscribers()) a(payload);
        }
    }
}
