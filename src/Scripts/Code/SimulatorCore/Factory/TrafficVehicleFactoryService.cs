/*
 * Builds a traffic vehicle asynchronously from the TrafficSetting configuration. Create finds the
 * piece collection matching the requested id and sets it up. It then sets up a
 * TrafficVehicleFactory over those pieces, and once both are loaded it instantiates root, physics
 * and graphics, parenting the last two under the root. The root is handed to the caller through a
 * coroutine one frame later. With no setting or no matching pieces, an error is logged and the
 * callback is never invoked.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
    public class TrafficVehicleFactoryService : ITrafficVehicleFactoryService
    {
        private readonly IConfiguration _configuration;
        private readonly IGameObjectCreationService _gameObjectCreationService;
        private readonly DiContainer _container;
        private readonly ICoroutineService _coroutineService;

        public TrafficVehicleFactoryService(IConfiguration configuration, IGameObjectCreationService gameObjectCreationService, DiContainer container, ICoroutineService coroutineService)
        {
            _configuration = configuration;
            _gameObjectCreationService = gameObjectCreationService;
            _container = container;
            _coroutineService = coroutineService;
        }

        /// <summary>
        /// Never null: when there is no TrafficSetting or no Vehicles list, a new empty list is
        /// made on each read.
        /// </summary>
        public List<TrafficVehiclePieceCollection> trafficVehicles =>
            _configuration.GetSetting<TrafficSetting>()?.Vehicles ?? new List<TrafficVehiclePieceCollection>();

        public void Create(TrafficVehicleInfo.Id id, Action<GameObject> onCreated)
        {
            TrafficSetting setting = _configuration.GetSetting<TrafficSetting>();
            // Matches on the enum's integer value, so a collection with id 3 serves Id value 3; if
            // several match, the first wins.
            TrafficVehiclePieceCollection pieces = ObjectUtil.IsNull(setting) ? null : setting.Vehicles.Find(v => v.id == (int)id);
            if (pieces == null)
            {
                Debug.LogError("TrafficVehicleFactoryService No pieces for the traffic vehicle " + id);
                return;
            }

            var factory = new TrafficVehicleFactory(_container, pieces);
            // The factory's setup starts only inside the pieces' completion callback, so the
            // pieces are always loaded before the factory loads.
            pieces.Setup(_gameObjectCreationService, () => factory.Setup(_gameObjectCreationService, loaded =>
            {
                GameObject root = loaded.InstantiateRoot();
                // Passing false to SetParent keeps the children's local offsets, so physics and
                // graphics sit at their prefab positions relative to the root.
                loaded.InstantiatePhysics().transform.SetParent(root.transform, false);
                loaded.InstantiateGraphics().transform.SetParent(root.transform, false);
                root.name = pieces.name;
                _coroutineService.StartCoroutine(this, HandOver(root, onCreated));
            }));
        }

        // The car is handed over the next frame, as a networked object once the network has spawned it
        private IEnumerator<float> HandOver(GameObject root, Action<GameObject> onCreated)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            onCreated(root);
        }
    }
}
