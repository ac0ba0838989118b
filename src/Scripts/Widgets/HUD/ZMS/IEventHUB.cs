using System;

namespace TellaDor.ZMS
{
    /// <summary>The HUD's message hub: widgets and modules publish messages by their type, subscribers receive them.</summary>
    public interface IEventHUB
    {
        Subscription<T> Subscribe<T>(Action<T> action);

        void UnSubscribe<T>(Subscription<T> subscription);

        void Publish<T>(T message);
    }
}
