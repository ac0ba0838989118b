/*
 * Network message carrying one boolean value.
 */
namespace TellaDor.Services.Network.Messages
{
    public class SingleBoolNetMessage : BaseNetMessage
    {
        public bool value;
    }
}
