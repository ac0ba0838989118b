/*
 * Service that takes part in global initialization through GlobalInitialization.
 */
namespace TellaDor.Services
{
    public interface IGlobalService : IService
    {
        void GlobalInitialization();
    }
}
