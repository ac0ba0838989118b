/*
 * Base for traffic vehicle factories that hand out prefabs from a traffic piece collection. Setup
 * reports the factory as loaded immediately. Each Instantiate method pulls one prefab from the
 * vehicle field, which this class never assigns, so it must be set before any of them is called.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Zenject;

namespace VehicleFactory
{
    public abstract class BaseTrafficVehicleFactory
    {
        protected TrafficVehiclePieceCollection vehicle;
        protected DiContainer container;

        protected BaseTrafficVehicleFactory(DiContainer container)
        {
            this.container = container;
        }

        public void Setup(IGameObjectCreationService gameObjectCreationService, Action<BaseTrafficVehicleFactory> onFactoryLoaded)
        {
            // Calls back synchronously before returning, and the creation service is not used,
            // consistent with IsReady returning true.
            onFactoryLoaded(this);
        }

        public bool IsReady()
        {
            return true;
        }

        public GameObject InstantiateRoot()
        {
            return vehicle.RootPrefab.Get<GameObject>();
        }

        public GameObject InstantiatePhysics()
        {
            return vehicle.PhysicsPrefab.Get<GameObject>();
        }

        /// <summary>
        /// Creates the Model3D for this vehicle, that will be put on the hierarchy 
        /// </summary>
        /// <returns>The newly created gameobject prefab</returns>
        public GameObject InstantiateGraphics()
        {
            var goGraphics = vehicle.Model3DPrefab.Get<GameObject>();

            CreatorTemplates.Instantiate(goGraphics, Mode.Simulation);

            return goGraphics;
        }
    }
}
