using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// Type-keyed publish-subscribe contract; Subscribe returns the token that UnSubscribe needs.
    /// </summary>
    public interface IEventHUB
    {
        Subscription<T> Subscribe<T>(Action<T> action);

        void UnSubscribe<T>(Subscription<T> subscription);

        void Publish<T>(T message);
    }
}
