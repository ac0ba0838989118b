/*
 * ScriptableObject asset pairing a vehicle's logic camera settings with camera behaviour data,
 * both as editable lists that start empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    [System.Serializable]
    public class VehicleCameraSettings : ScriptableObject
    {
        [SerializeField]
        public List<LogicCameraSetting> CameraSettings = new List<LogicCameraSetting>();
        [SerializeField]
        public List<AWSCamera.AbstractCameraBehaviourData> BehaviourData = new List<AWSCamera.AbstractCameraBehaviourData>();

    }
}
