using UnityEngine;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services.SceneryService
{
    public class SceneryInstaller : SMKMonoInstaller
    {
        public ScenesDataSetting scenesDataSetting;
        public GameObject trafficServicePrefab;
        public GameObject encapsulateColliderPrefab;
        public GameObject vegetationServicePrefab;
        public GameObject deformableTerrainServicePrefab;

        public override void InstallBindings()
        {
            Container.BindInstance(scenesDataSetting);
            Container.BindInterfacesTo<SceneryService>().AsSingle();

            Container.BindInterfacesTo<AlgoryxTrafficService>().FromComponentInNewPrefab(trafficServicePrefab).AsSingle();
            Container.Bind<ITrafficVehicleFactoryService>().To<TrafficVehicleFactoryService>().AsSingle();
            Container.BindFactory<Transform, TrafficService.ColliderFactory>().FromComponentInNewPrefab(encapsulateColliderPrefab);

            Container.BindInterfacesTo<VegetationService>().FromComponentInNewPrefab(vegetationServicePrefab).AsSingle();
            // The passengers of the scenery's bus stops and of the trainee's bus; the replay plays them back instead
            if (!SimMode.IsReplayMode()) Container.BindInterfacesTo<Passengers.PassengersService>().AsSingle();

            // A product without a deformable surface has the fake deformable terrains' service: no scenery cargo, and
            // not a scene service that the services loader starts (its scene-service members throw)
            if (!Configuration.TryGetValue("Product_Has_DeformableSurface", out bool hasDeformableSurface) || !hasDeformableSurface)
                Container.Bind<IDeformableTerrainsOperationsService>().To<FakeDeformableTerrainsOperationService>().AsSingle();
            // and one with a deformable surface the AGX deformable terrains' service (from its prefab, with the
            // scenery's cargo manager), a scene service
            else
                Container.BindInterfacesTo<DeformableTerrains.DeformableTerrainAGXService>().FromComponentInNewPrefab(deformableTerrainServicePrefab).AsSingle();
        }
    }
}
