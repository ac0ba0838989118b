using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's data bus: the machine's and the world's values by DataBusKey. Writers write them, readers read the
    /// last value or are called when a value is written (OnWrite) or changes (OnChange).
    /// </summary>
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
