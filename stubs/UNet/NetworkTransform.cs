// Stand-in for the old UNet networking (UnityEngine.Networking): the behaviours that send a pose from the side with
// authority every sendInterval: NetworkTransform its object's, NetworkTransformChild the local pose of one child of its
// networked root (target). One host process is server and client at once, so the pose that they would send is the one
// that the other side already has: they keep the last pose sent.
namespace UnityEngine.Networking
{
    public abstract class NetworkPoseSender : NetworkBehaviour
    {
        public float sendInterval = 0.1f;
        public Vector3 lastSentPosition { get; private set; }
        float nextSendTime;

        protected abstract Transform Sent { get; }
        protected virtual bool Sending => true;

        void FixedUpdate()
        {
            if (!hasAuthority || !Sending || !Sent || Time.time < nextSendTime) return;
            nextSendTime = Time.time + sendInterval;
            lastSentPosition = Sent == transform ? Sent.position : Sent.localPosition;
        }
    }

    public class NetworkTransform : NetworkPoseSender
    {
        public enum TransformSyncMode { SyncNone = 0, SyncTransform = 1, SyncRigidbody2D = 2, SyncRigidbody3D = 3, SyncCharacterController = 4 }

        public TransformSyncMode transformSyncMode = TransformSyncMode.SyncTransform;

        protected override Transform Sent => transform;
        protected override bool Sending => transformSyncMode != TransformSyncMode.SyncNone;
    }

    public class NetworkTransformChild : NetworkPoseSender
    {
        public Transform target;

        protected override Transform Sent => target;
    }
}
