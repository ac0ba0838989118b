using VehicleDynamics;

namespace TellaDor.Services
{
    /// <summary>Sets up the trainee's crane in the scene: its controls, its hook and engine, and the scene's crane cargoes.</summary>
    public interface ICraneConfigService : ISceneService
    {
        CraneCargoManager CraneCargoManager { get; }

        ICraneControlComponent CraneControlComponent { get; }

        IHookCargoController HookCargoController { get; }

        IEngine Engine { get; }
    }
}
