namespace TellaDor.Services.EnvironmentService
{
    /// <summary>An event of the environment that is enabled or disabled in the exercise (the deformable surface's snow).</summary>
    public interface IEnvironmentEvent
    {
    }
}
