/*
 * Contract for the data bus: write and read values by key, and subscribe either to every write of
 * a key or only to writes that change its value.
 */
using System;

namespace TellaDor.Services
{
    public interface IDataBusService
    {
        void Write(DataBusKey key, object value);
        bool TryRead(DataBusKey key, out DataBusObject data);

        void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> callback);
        void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> callback);
        void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> callback);
        void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> callback);
    }
}
