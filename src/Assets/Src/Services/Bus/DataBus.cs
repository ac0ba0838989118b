/*
 * In-memory key-value bus. Each write stores a new DataBusObject for the key, then calls the key's
 * write subscribers every time and its change subscribers only when the value differs from the
 * last one stored. Subscriptions are kept per key as combined delegates and can be made before any
 * value exists. All three dictionaries compare keys with DataBusKeyComparer, so they agree on key
 * identity.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    public class DataBus : IDataBusService
    {
        private static readonly DataBusKeyComparer comparer = new DataBusKeyComparer();

        private readonly Dictionary<DataBusKey, DataBusObject> values = new Dictionary<DataBusKey, DataBusObject>(comparer);
        private readonly Dictionary<DataBusKey, Action<DataBusObject>> onChange = new Dictionary<DataBusKey, Action<DataBusObject>>(comparer);
        private readonly Dictionary<DataBusKey, Action<DataBusObject>> onWrite = new Dictionary<DataBusKey, Action<DataBusObject>>(comparer);

        public void Write(DataBusKey key, object value)
        {
            // A first write always counts as a change. Later writes compare with object.Equals, so
            // boxed numbers compare by value: writing 3 after 3 fires only write subscribers, and
            // writing 4 fires both.
            bool changed = !values.TryGetValue(key, out DataBusObject last) || !Equals(last.Value, value);
            var data = new DataBusObject(key, value);
            // The value is stored before any subscriber runs, so a subscriber that reads the key
            // back sees the new value.
            values[key] = data;

            if (onWrite.TryGetValue(key, out Action<DataBusObject> written))
            {
                written?.Invoke(data);
            }

            if (changed && onChange.TryGetValue(key, out Action<DataBusObject> change))
            {
                change?.Invoke(data);
            }
        }

        public bool TryRead(DataBusKey key, out DataBusObject data)
        {
            return values.TryGetValue(key, out data);
        }

        public void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> callback) => Subscribe(onChange, key, callback);

        public void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> callback) => Unsubscribe(onChange, key, callback);

        public void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> callback) => Subscribe(onWrite, key, callback);

        public void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> callback) => Unsubscribe(onWrite, key, callback);

        private static void Subscribe(Dictionary<DataBusKey, Action<DataBusObject>> subscribers, DataBusKey key, Action<DataBusObject> callback)
        {
            subscribers.TryGetValue(key, out Action<DataBusObject> callbacks);
            // A missing entry starts from null. Subscribing the same callback twice makes it run
            // twice per event.
            subscribers[key] = callbacks + callback;
        }

        private static void Unsubscribe(Dictionary<DataBusKey, Action<DataBusObject>> subscribers, DataBusKey key, Action<DataBusObject> callback)
        {
            if (subscribers.TryGetValue(key, out Action<DataBusObject> callbacks))
            {
                // Removing the last callback leaves a null entry, which Write skips through its
                // null-conditional invoke.
                subscribers[key] = callbacks - callback;
            }
        }
    }
}
