namespace TellaDor.Services
{
    /// <summary>Moves the trainee's machine on demand, a distance ahead of or behind where it stands.</summary>
    public interface ISpawnOnDemandService : ISceneService
    {
    }
}
