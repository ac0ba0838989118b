using System;
using UnityEngine;

namespace VehicleFactory
{
    /// <summary>Makes the traffic vehicles.</summary>
    public interface ITrafficVehicleFactoryService
    {
        /// <summary>Makes a traffic vehicle of that id; the callback gets it once it is made.</summary>
        void Create(TrafficVehicleInfo.Id id, Action<GameObject> onCreated);
    }
}
