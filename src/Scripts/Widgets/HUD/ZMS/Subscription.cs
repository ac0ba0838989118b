using System;

namespace TellaDor.ZMS
{
    /// <summary>A subscription to the messages of type T of the event hub: what it hands back to unsubscribe.</summary>
    public class Subscription<T>
    {
        public Action<T> Action { get; private set; }

        public Subscription(Action<T> action)
        {
            Action = action;
        }
    }
}
