/*
 * Serializable so Unity stores m_localPosition; IHScreen.Positionate takes these.
 */
using System;
using UnityEngine;

namespace TellaDor.HUD
{
    [Serializable]
    public class HUDMonitor
    {
        public Vector3 m_localPosition;
    }
}
