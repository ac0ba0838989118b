/*
 * Network message that carries no fields of its own.
 */
namespace TellaDor.Services.Network.Messages
{
    public class EmptyNetMessage : BaseNetMessage
    {
    }
}
