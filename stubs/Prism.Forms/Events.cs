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
        readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscribers = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken Add(Delegate subscriber)
        {
            var token = new SubscriptionToken();
            lock (_subscribers) _subscribers.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, subscriber));
            return token;
        }

        protected Delegate[] Subscribers()
        {
            lock (_subscribers) return _subscribers.ConvertAll(s => s.Value).ToArray();
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscribers) _subscribers.RemoveAll(s => s.Key == token);
        }
    }

    /// <summary>
    /// Prism's token can be disposed to end its subscription, and Prism can also unsubscribe by the
    /// delegate; here a subscription ends only through Unsubscribe with its token.
    /// </summary>
    public class SubscriptionToken
    {
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Add(action);

        public void Publish()
        {
            foreach (Action action in Subscribers()) action();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Add(action);

        // Subscribers are always held strongly here, so keepSubscriberReferenceAlive changes nothing.
        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) => Add(action);

        public void Publish(TPayload value)
        {
            foreach (Action<TPayload> action in Subscribers()) action(value);
        }
    }
}
