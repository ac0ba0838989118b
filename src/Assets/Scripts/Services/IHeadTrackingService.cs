namespace TellaDor.Services
{
    /// <summary>The head tracking of the trainee's view: it is ready when a head tracker is connected and tracking.</summary>
    public interface IHeadTrackingService : IService
    {
    }
}
