/*
 * Asset holding four camera settings: PI and PO, each for normal and for replay driving.
 */
using UnityEngine;

namespace TellaDor.Services.ProductService
{
    public class LogicCamerasConfigurableSetting : ScriptableObject
    {
        public LogicCameraSetting PICameraSetting;
        public LogicCameraSetting POCameraSetting;
        public LogicCameraSetting PIReplayDrivingCameraSetting;
        public LogicCameraSetting POReplayDrivingCameraSetting;
    }
}
