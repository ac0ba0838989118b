using UnityEngine;

namespace TellaDor.Services.Network.Messages
{
    /// <summary>A place where the trainee's machine is to be spawned, as the instructor panel or the simulator asks.</summary>
    public class PISpawnPositionNetMessage : BaseNetMessage
    {
        public Vector3 position;
        public Quaternion rotation;

        public PISpawnPositionNetMessage(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }
}
