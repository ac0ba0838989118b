/*
 * Camera action that copies transform data between the owner object and the behaviour data's
 * target with TransformUtils.CopyTransform in each late update. The owner, target and data are
 * looked up once in OnEnter.
 */
using TellaDor.Inputs;
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.Services.AWSCamera{
   
    [ActionCategory("JALTALOR Camera Behaviours")]
    public class CloneCameraAction : BaseCameraBehaviourAction {
        
        //Info cache
        private GameObject cachedObject;
        private Transform myTransform;
        private GameObject cachedTarget;
        private Transform targetTransform;
        private SimpleCameraBehaviourData sfData;

        public override void OnEnter(){
            base.OnEnter();
            sfData = (SimpleCameraBehaviourData) cameraBehaviourData.Value;
            cachedObject = Fsm.GetOwnerDefaultTarget (gameObject);
            myTransform = cachedObject.transform;
            // The data must be simple camera data with its Target set before entry, because the
            // target is read only here.
            cachedTarget = sfData.Target;
            targetTransform = cachedTarget.transform;
        }

        public override void OnLateUpdate(){
            TransformUtils.CopyTransform(myTransform, targetTransform);
        }
    }
}
