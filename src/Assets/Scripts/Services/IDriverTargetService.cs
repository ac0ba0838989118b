/*
 * The exercise's maximum and current points, and target changes keyed by
 * DriverTargetService.TargetKey.
 */
namespace TellaDor.Services
{
    public interface IDriverTargetService : ISceneService
    {
        int MaxPoints { get; }

        int CurrentPoints { get; }

        event System.Action<DriverTargetService.TargetKey, ITargetValue> OnTargetChange;
    }
}
