// Stand-in for Prism.Core's event aggregator (Prism.Events): events by type, subscribers held strongly
// and called on the publishing thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out var found))
                    _events[typeof(TEvent)] = found = new TEvent();
                return (TEvent)found;
            }
        }
    }

    public abstract class EventBase
    {
        readonly List<Delegate> _subscribers = new List<Delegate>();

        protected void Add(Delegate subscriber)
        {
            lock (_subscribers) _subscribers.Add(subscriber);
        }

        protected Delegate[] Subscribers()
        {
            lock (_subscribers) return _subscribers.ToArray();
        }
    }

    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => Add(action);

        public void Publish()
        {
            foreach (Action action in Subscribers()) action();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => Add(action);

        public void Publish(TPayload value)
        {
            foreach (Action<TPayload> action in Subscribers()) action(value);
        }
    }
}
