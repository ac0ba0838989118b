using System;
using AGXUnity.Model;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// One shovel of a machine: the detector of the particles that it carries, its AGX deformable-terrain shovel, the
    /// object that shows the amount of sand in it and the sand mounds that show its load, from least to most.
    /// </summary>
    [Serializable]
    public class ShovelParameters
    {
        public MonoBehaviour detector;
        public DeformableTerrainShovel deformableTerrainShovel;
        public GameObject SandAmountGO;
        public GameObject[] sandMounds;
    }
}
