// Stand-in for the old UNet networking (UnityEngine.Networking): the behaviour on a networked root that sends the local
// pose of one of its children (target) from the side with authority every sendInterval. One host process is server
// and client at once, so the pose that it would send is the one that the other side already has: it keeps the last
// pose sent.
namespace UnityEngine.Networking
{
    public class NetworkTransformChild : NetworkBehaviour
    {
        public Transform target;
        public float sendInterval = 0.1f;
        public Vector3 lastSentPosition { get; private set; }
        public Quaternion lastSentRotation { get; private set; }
        float nextSendTime;

        public override float GetNetworkSendInterval() => sendInterval;

        void FixedUpdate()
        {
            if (!hasAuthority || !target || Time.time < nextSendTime) return;
            nextSendTime = Time.time + sendInterval;
            lastSentPosition = target.localPosition;
            lastSentRotation = target.localRotation;
        }
    }
}
