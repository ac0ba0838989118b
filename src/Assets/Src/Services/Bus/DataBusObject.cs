/*
 * Immutable pair of a bus key and the value written for it. Id is the key again, and ToString
 * gives key=value.
 */
namespace TellaDor.Services
{
    public class DataBusObject
    {
        public DataBusKey Key { get; private set; }
        public object Value { get; private set; }

        public DataBusKey Id => Key;

        public DataBusObject(DataBusKey key, object value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString() => Key + "=" + Value;
    }
}
