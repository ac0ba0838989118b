namespace TellaDor.Services.Network.Messages
{
    /// <summary>The instructor turns the physics of the collisions on or off (the server's answer says so with fromServer).</summary>
    public class PIPhysicsChangeNetMessage : BaseNetMessage
    {
        public bool activate;
        public bool fromServer;

        /// <summary>As the network reads it.</summary>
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
