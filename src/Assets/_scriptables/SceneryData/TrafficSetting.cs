/*
 * Scenery asset for traffic. It holds a car cap, a share for each vehicle id, the pieces of each
 * traffic vehicle, and named loadable-vehicle objects.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services
{
    [CreateAssetMenu(fileName = "TrafficSetting.asset", menuName = "ScenerySetting/Traffic Setting", order = 2000)]
    public class TrafficSetting : ScenerySetting
    {
        [Serializable]
        public class TrafficVehicleProportion
        {
            public VehicleFactory.TrafficVehicleInfo.Id Id;
            /// <summary>
            /// Range only limits the inspector slider to 0–100; nothing here makes the shares sum
            /// to 100.
            /// </summary>
            [Range(0, 100)] public float Proportion;
        }

        [Serializable]
        public class LoadableVehicleSetting
        {
            public string LoadableVehicleName;
            public GameObject LoadableVehicleGO;
        }

        [Tooltip("The most traffic cars that the scenery takes")]
        public int TotalAmountOfCars = 10;

        public List<TrafficVehicleProportion> VehiclesIds = new List<TrafficVehicleProportion>();

        [Tooltip("The pieces of each traffic vehicle of the scenery")]
        public List<VehicleFactory.TrafficVehiclePieceCollection> Vehicles = new List<VehicleFactory.TrafficVehiclePieceCollection>();
        public List<LoadableVehicleSetting> LoadableVehicle = new List<LoadableVehicleSetting>();
    }
}
