/*
 * Service contract that adds nothing to IService.
 */
namespace TellaDor.Services
{
    public interface IHeadTrackingService : IService
    {
    }
}
