/*
 * Global service marker for performance, adding no members of its own.
 */
namespace TellaDor.Services.PerformanceService
{
    public interface IPerformanceService : IGlobalService
    {
    }
}
