using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using Zenject;

/// <summary>
/// The base of the project's installers: they read the configuration, bound in the project context
/// (GlobalServicesInstaller), and the simulator mode of their context (the project's, unless the scene runs another), to
/// choose what to bind.
/// </summary>
public abstract class SMKMonoInstaller : MonoInstaller
{
    public static IConfiguration Configuration
    {
        get { return ProjectContext.Instance.Container.Resolve<IConfiguration>(); }
    }

    public ISimulatorModes SimMode
    {
        get { return Container.Resolve<ISimulatorModes>(); }
    }
}
