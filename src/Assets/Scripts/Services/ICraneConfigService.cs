/*
 * Scene service that exposes a crane's cargo manager, control component, hook controller and
 * engine.
 */
using VehicleDynamics;

namespace TellaDor.Services
{
    public interface ICraneConfigService : ISceneService
    {
        CraneCargoManager CraneCargoManager { get; }

        ICraneControlComponent CraneControlComponent { get; }

        IHookCargoController HookCargoController { get; }

        IEngine Engine { get; }
    }
}
