/*
 * Keeps each subscriber's action under the token it was given and calls every action on Publish.
 * Publish copies the actions under the lock and calls them after releasing it, so a handler may
 * subscribe or unsubscribe while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVo.Events
{
    /// <summary>
    /// Publishes a payload to every current subscriber; disposing a subscription's token
    /// unsubscribes it.
    /// </summary>
    public class CompositeEvent<T>
    {
        private readonly Dictionary<SubscriptionToken, Action<T>> subscribers = new Dictionary<SubscriptionToken, Action<T>>();

        private readonly object _lockSubscribers = new object();

        public SubscriptionToken Subscribe(Action<T> action)
        {
            // The token holds this event's Unsubscribe, which is how disposing it removes the
            // entry.
            var token = new SubscriptionToken(Unsubscribe);
            lock (_lockSubscribers)
            {
                subscribers.Add(token, action);
            }
            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_lockSubscribers)
            {
                // An unknown or already removed token is ignored.
                subscribers.Remove(token);
            }
        }

        public void Publish(T payload)
        {
            Action<T>[] actions;
            lock (_lockSubscribers)
            {
                actions = subscribers.Values.ToArray();
            }
            foreach (var action in actions)
            {
                // A handler removed during Publish still gets this payload, and an exception from
                // one handler stops the rest.
                action(payload);
            }
        }
    }
}
