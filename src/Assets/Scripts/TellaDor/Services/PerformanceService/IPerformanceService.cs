namespace TellaDor.Services.PerformanceService
{
    /// <summary>Sets the frame rate: lower in the menus, higher while the exercise is simulated.</summary>
    public interface IPerformanceService : IGlobalService
    {
    }
}
