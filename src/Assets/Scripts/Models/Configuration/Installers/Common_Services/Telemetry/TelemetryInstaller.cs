/*
 * Chooses which telemetry service the container binds for the current simulator mode. Telemetry
 * switched off gets a dummy; instructor mode gets the PI service; replay gets the file-based
 * replay service; simulation and test scenes get a prefab-backed TelemetryService.
 */
using TellaDor.Exceptions;
using TellaDor.Services.Telemetry;
using UnityEngine;
using Zenject;

public class TelemetryInstaller : JALTALORMonoInstaller
{
    public GameObject telemetryService;
    public GameObject AGXTelemetryService;
    public GameObject piTelemetryService;

    public bool installTelemetry = true;

    public override void InstallBindings()
    {
        if (!installTelemetry)
        {
            InstallFakeTelemetry();
            return;
        }

        // The mode checks are independent; each one that reports true adds its own binding.
        if (SimMode.IsInstructorMode())
        {
            InstallPITelemetry();
        }


        if (SimMode.IsReplayMode())
        {
            InstallReplayTelemetry();
        }

        if (SimMode.IsSimulationMode())
        {
            InstallTelemetry();
        }

        if (SimMode.IsTestSceneMode())
        {
            InstallTelemetry();
        }
    }

    private void InstallTelemetry()
    {
        //Depending wether we are in algorix or not we'll install the variablea fetching of algorix variables
        bool algorixIsEnabled;
        // A missing or false Algorix_Enabled setting falls back to the plain prefab; both branches
        // bind the same class.
        if (Configuration.TryGetValue("Algorix_Enabled", out algorixIsEnabled) && algorixIsEnabled)
        {
            Container.BindInterfacesTo<TelemetryService>().FromComponentInNewPrefab(AGXTelemetryService).AsSingle();
        }
        else
        {
            Container.BindInterfacesTo<TelemetryService>().FromComponentInNewPrefab(telemetryService).AsSingle();
        }
    }

    private void InstallPITelemetry()
    {
        Container.BindInterfacesTo<PITelemetryService>().FromComponentInNewPrefab(piTelemetryService).AsSingle();
    }

    private void InstallReplayTelemetry()
    {
        // The container builds this service without a prefab; its dependencies arrive through
        // [Inject] fields.
        Container.BindInterfacesTo<ReplayTelemetryService>().AsSingle();
    }

    private void InstallFakeTelemetry()
    {
        Container.BindInterfacesTo<DummyTelemetryService>().AsSingle();
    }
}
