/*
 * Network message carrying two flags: whether to activate physics, and whether the change comes
 * from the server.
 */
namespace TellaDor.Services.Network.Messages
{
    public class PIPhysicsChangeNetMessage : BaseNetMessage
    {
        public bool activate;
        public bool fromServer;

        public PIPhysicsChangeNetMessage()
        {
        }

        public PIPhysicsChangeNetMessage(bool activate, bool fromServer)
        {
            this.activate = activate;
            this.fromServer = fromServer;
        }
    }
}
