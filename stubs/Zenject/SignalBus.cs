// Stand-in for Zenject: SignalBus, which delivers a fired signal object to the subscribers of its type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    public class SignalBus
    {
        readonly List<(Type type, Delegate handler, Action<object> call)> subscriptions = new List<(Type, Delegate, Action<object>)>();

        public void Subscribe<TSignal>(Action<TSignal> callback) => subscriptions.Add((typeof(TSignal), callback, s => callback((TSignal)s)));
        public void Subscribe<TSignal>(Action callback) => subscriptions.Add((typeof(TSignal), callback, s => callback()));

        public void Unsubscribe<TSignal>(Action<TSignal> callback) => Remove(typeof(TSignal), callback);
        public void Unsubscribe<TSignal>(Action callback) => Remove(typeof(TSignal), callback);

        void Remove(Type type, Delegate handler)
        {
            int i = subscriptions.FindIndex(s => s.type == type && Equals(s.handler, handler));
            if (i >= 0) subscriptions.RemoveAt(i);
        }

        /// <summary>
        /// Zenject throws when an undeclared signal is fired; here any signal reaches the
        /// subscribers of its type or of a base type.
        /// </summary>
        public void Fire<TSignal>(TSignal signal)
        {
            var type = signal?.GetType() ?? typeof(TSignal);
            foreach (var s in subscriptions.Where(s => s.type.IsAssignableFrom(type)).ToList()) s.call(signal);
        }
    }
}
