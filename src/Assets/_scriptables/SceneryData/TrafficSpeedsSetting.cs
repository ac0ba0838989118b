/*
 * Asset that lists integer id and speed pairs for traffic. The list may hold the same id more than
 * once, and no units are set here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    [CreateAssetMenu(fileName = "TrafficSpeedsSetting.asset", menuName = "ScenerySetting/Traffic Speeds Setting", order = 2000)]
    public class TrafficSpeedsSetting : ScriptableObject
    {
        [Serializable]
        public class TrafficSpeeds
        {
            public int id;
            public int speed;
        }

        public List<TrafficSpeeds> speeds = new List<TrafficSpeeds>();
    }
}
