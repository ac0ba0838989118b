/*
 * Serializable per-shovel set-up: a detector, the AGX terrain shovel that ShovelManager reads, and
 * sand objects.
 */
using System;
using AGXUnity.Model;
using UnityEngine;

namespace VehicleDynamics
{
    [Serializable]
    public class ShovelParameters
    {
        public MonoBehaviour detector;
        public DeformableTerrainShovel deformableTerrainShovel;
        public GameObject SandAmountGO;
        public GameObject[] sandMounds;
    }
}
