// Stand-in for the old UNet networking (UnityEngine.Networking): the behaviour that sends its object's transform from
// the side with authority every sendInterval. One host process is server and client at once, so the transform that it
// would send is the one that the other side already has: it keeps the last pose sent.
namespace UnityEngine.Networking
{
    public class NetworkTransform : NetworkBehaviour
    {
        public enum TransformSyncMode { SyncNone = 0, SyncTransform = 1, SyncRigidbody2D = 2, SyncRigidbody3D = 3, SyncCharacterController = 4 }

        public TransformSyncMode transformSyncMode = TransformSyncMode.SyncTransform;
        public float sendInterval = 0.1f;
        public Vector3 lastSentPosition { get; private set; }
        public Quaternion lastSentRotation { get; private set; }
        float nextSendTime;

        public override float GetNetworkSendInterval() => sendInterval;

        void FixedUpdate()
        {
            if (!hasAuthority || transformSyncMode == TransformSyncMode.SyncNone || Time.time < nextSendTime) return;
            nextSendTime = Time.time + sendInterval;
            lastSentPosition = transform.position;
            lastSentRotation = transform.rotation;
        }
    }
}
