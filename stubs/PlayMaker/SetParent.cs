// Stand-in for PlayMaker's Set Parent action: hangs the game object under the parent (none: the scene's root), and
// resets its local position and rotation when asked.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GameObject")]
    public class SetParent : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmGameObject parent;
        public FsmBool resetLocalPosition;
        public FsmBool resetLocalRotation;

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                go.transform.parent = parent.Value == null ? null : parent.Value.transform;
                if (resetLocalPosition.Value) go.transform.localPosition = Vector3.zero;
                if (resetLocalRotation.Value) go.transform.localRotation = Quaternion.identity;
            }
            Finish();
        }
    }
}
