namespace TellaDor.Services.Network.Messages
{
    /// <summary>A message that carries nothing but its message id: a request or a notice.</summary>
    public class EmptyNetMessage : BaseNetMessage
    {
    }
}
