namespace TellaDor.Services.Network.Messages
{
    /// <summary>A message that carries one flag (whether the snow chains are on).</summary>
    public class SingleBoolNetMessage : BaseNetMessage
    {
        public bool value;
    }
}
