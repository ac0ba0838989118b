/*
 * Picks the data bus implementation from the simulation mode. Training manager and replay modes
 * both bind one ReplayDataBusService, while any other mode creates the dataBusService prefab and
 * uses its LiveDataBusService component.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class DataBusInstaller : SMKMonoInstaller
{
    public GameObject dataBusService;
    public override void InstallBindings()
    {

        if (SimMode.IsTrainingManagerMode())
        {
            Container.Bind<IDataBusService>().To<ReplayDataBusService> ().AsSingle();
        }
        else if (SimMode.IsReplayMode())
        {
            Container.Bind<IDataBusService>().To<ReplayDataBusService> ().AsSingle();
        }
        else
        {
            Container.Bind<LiveDataBusService>().FromComponentInNewPrefab((Object) dataBusService).AsSingle();
            // FromResolve makes both interfaces return the one prefab-created component rather
            // than creating new instances.
            Container.Bind<IDataBusService>().To<LiveDataBusService>().FromResolve();
            Container.Bind<ISceneService>().To<LiveDataBusService>().FromResolve();
        }

    }
}
