using System;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>A monitor of the simulator: where the HUD places the screens shown on it.</summary>
    [Serializable]
    public class HUDMonitor
    {
        public Vector3 m_localPosition;
    }
}
