using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

public class InfractionInstaller : JALTALORMonoInstaller
{
    public GameObject infractions;

    public bool installInfractions = true;

    public override void InstallBindings()
    {
        if (installInfractions && SimMode.IsReplayMode())
        {
            // The replay plays back the recorded infractions and points (the replay's infraction players)
            Container.BindInterfacesTo<ReplayInfractionService>().AsSingle();
        }
        else if (!installInfractions || SimMode.IsReplayMode() || SimMode.IsTrainingManagerMode())
        {
            Container.BindInterfacesTo<DummyInfractionService>().AsSingle();
        }
        else if (SimMode.IsInstructorMode())
        {
            Container.BindInterfacesTo<PIInfractionService>().AsSingle();
        }
        else
        {
            // The trainee's simulator: InfractionService scores the detectors of the prefab
            Container.BindIFactory<Infractions>().FromComponentInNewPrefab(infractions);
            Container.BindInterfacesTo<InfractionService>().AsSingle();
        }
    }
}
