/*
 * Network message carrying a spawn position and rotation; its only constructor sets both.
 */
using UnityEngine;

namespace TellaDor.Services.Network.Messages
{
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
