/*
 * Network message carrying a single action id.
 */
namespace TellaDor.Services.Network.Messages
{
    public class PIEventNetMessage : BaseNetMessage
    {
        public int actionId;
    }
}
