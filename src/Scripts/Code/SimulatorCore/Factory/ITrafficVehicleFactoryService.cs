/*
 * Contract to build a traffic vehicle by id and deliver it through a callback.
 */
using System;
using UnityEngine;

namespace VehicleFactory
{
    public interface ITrafficVehicleFactoryService
    {
        void Create(TrafficVehicleInfo.Id id, Action<GameObject> onCreated);
    }
}
