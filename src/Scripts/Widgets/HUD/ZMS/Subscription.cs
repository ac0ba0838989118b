using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// Token for a subscription; subscribing the same action twice makes two distinct tokens.
    /// </summary>
    public class Subscription<T>
    {
        public Action<T> Action { get; private set; }

        public Subscription(Action<T> action)
        {
            Action = action;
        }
    }
}
