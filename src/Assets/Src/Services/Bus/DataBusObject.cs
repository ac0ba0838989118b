namespace TellaDor.Services
{
    /// <summary>A value of the data bus with the key that it was written under.</summary>
    public class DataBusObject
    {
        public DataBusKey Key { get; private set; }
        public object Value { get; private set; }

        public DataBusObject(DataBusKey key, object value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString() => Key + "=" + Value;
    }
}
