namespace TellaDor.Services
{
    /// <summary>A value of the data bus with the key that it was written under.</summary>
    public class DataBusObject
    {
        public DataBusKey Key { get; private set; }
        public object Value { get; private set; }

        /// <summary>The key, by the name that the bus's readers use.</summary>
        public DataBusKey Id => Key;

        public DataBusObject(DataBusKey key, object value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString() => Key + "=" + Value;
    }
}
