using UnityEngine;

namespace TellaDor.Services.ProductService
{
    /// <summary>The logic cameras' settings that the product sets for its number of screens; the camera services read it from the configuration.</summary>
    public class LogicCamerasConfigurableSetting : ScriptableObject
    {
        /// <summary>The instructor's (PI) and observer's (PO) external views, and their driving views in a replay; none keeps the vehicle camera settings' own.</summary>
        public LogicCameraSetting PICameraSetting;
        public LogicCameraSetting POCameraSetting;
        public LogicCameraSetting PIReplayDrivingCameraSetting;
        public LogicCameraSetting POReplayDrivingCameraSetting;
    }
}
