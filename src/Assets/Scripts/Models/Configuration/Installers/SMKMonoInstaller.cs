/*
 * Base for installers that gives them the configuration and the simulator modes, resolved anew
 * from a container on every read.
 */
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using Zenject;

public abstract class SMKMonoInstaller : MonoInstaller
{
    public static IConfiguration Configuration
    {
        // This property is static, so it reads the project-wide container rather than this
        // installer's own.
        get { return ProjectContext.Instance.Container.Resolve<IConfiguration>(); }
    }

    public ISimulatorModes SimMode
    {
        get { return Container.Resolve<ISimulatorModes>(); }
    }
}
