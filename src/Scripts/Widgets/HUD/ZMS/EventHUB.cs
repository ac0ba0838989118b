/*
 * Publish-subscribe hub keyed by message type. Subscribe wraps an action in a Subscription token
 * and files it under typeof(T), Publish calls every token under that type in subscription order,
 * and UnSubscribe removes a token by reference. It calls handlers synchronously on the publishing
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TellaDor.ZMS
{
    public class EventHUB : IEventHUB
    {
        /// <summary>
        /// Each list holds Subscription&lt;T&gt; objects whose T equals the key type.
        /// </summary>
        private readonly Dictionary<Type, List<object>> subscriptions = new Dictionary<Type, List<object>>();

        public Subscription<T> Subscribe<T>(Action<T> action)
        {
            if (!subscriptions.TryGetValue(typeof(T), out List<object> list))
            {
                // A type's list is created on its first subscription.
                subscriptions[typeof(T)] = list = new List<object>();
            }

            var subscription = new Subscription<T>(action);
            list.Add(subscription);
            return subscription;
        }

        public void UnSubscribe<T>(Subscription<T> subscription)
        {
            if (subscriptions.TryGetValue(typeof(T), out List<object> list))
            {
                // Removing a token that is not present does nothing, and emptied lists stay in the
                // map.
                list.Remove(subscription);
            }
        }

        public void Publish<T>(T message)
        {
            // The key is the compile-time T, not the runtime type, so Publish<object>(text) does
            // not reach Subscribe<string> handlers.
            if (subscriptions.TryGetValue(typeof(T), out List<object> list))
            {
                // Handlers run over a snapshot copy, so they can subscribe or unsubscribe during
                // Publish. A handler added then misses this message, one removed then still gets
                // it, and an exception stops the remaining handlers.
                foreach (Subscription<T> subscription in list.Cast<Subscription<T>>().ToList())
                {
                    subscription.Action(message);
                }
            }
        }
    }
}
