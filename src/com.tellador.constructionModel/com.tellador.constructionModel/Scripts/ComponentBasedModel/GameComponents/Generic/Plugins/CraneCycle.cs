/*
 * Serializable record of one crane lift: tonnes lifted, seconds hooked, and mean engine rpm, load
 * percentage and cargo height.
 */
using AwesomeTechnologies.Common;
using UnityEngine;
using VehicleDynamics.Constructionmachine.Base;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    [System.Serializable]
    public class CraneCycle
    {
        public int Id;
        public float Load;
        public float LoadTravelTime;
        public float AvgRpm;
        public float AvgLoadPercentage;
        public float AvgLoadHeight;
    }
}
