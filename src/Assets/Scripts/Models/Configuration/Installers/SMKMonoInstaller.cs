using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using Zenject;

/// <summary>
/// The base of the project's installers: they read the configuration and the simulator mode, bound in the project
/// context (GlobalServicesInstaller), to choose what to bind.
/// </summary>
public abstract class SMKMonoInstaller : MonoInstaller
{
    public static IConfiguration Configuration
    {
        get { return ProjectContext.Instance.Container.Resolve<IConfiguration>(); }
    }

    public static ISimulatorModes SimMode
    {
        get { return ProjectContext.Instance.Container.Resolve<ISimulatorModes>(); }
    }
}
