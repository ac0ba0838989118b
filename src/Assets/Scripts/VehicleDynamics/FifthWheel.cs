using System.Linq;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    // The tractor's fifth wheel: it locks and frees the kingpin of the trailer's joint on its body, only standing still.
    public class FifthWheel : MonoBehaviour, IFifthWheel
    {
        private ConfigurableJoint Joint => FindObjectsOfType<ConfigurableJoint>().FirstOrDefault(joint => joint.connectedBody == GetComponent<Rigidbody>());

        public bool IsCoupled => Joint?.xMotion == ConfigurableJointMotion.Locked;

        public void SetState(bool isCoupled)
        {
            ConfigurableJoint joint = Joint;
            if (joint == null || isCoupled == IsCoupled)
                return;
            if (Mathf.Abs(GetComponent<VehicleBase>().speed) > 0.3f)
            {
                Debug.LogWarning("FifthWheel " + (isCoupled ? "coupling" : "uncoupling") + " refused while the truck moves");
                return;
            }
            joint.xMotion = joint.yMotion = joint.zMotion = isCoupled ? ConfigurableJointMotion.Locked : ConfigurableJointMotion.Free;
        }
    }
}
