/*
 * Base contract of every service: a name, a ready flag, and events raised when the service becomes
 * ready or fails. A failure carries a group code, an error code and a reason.
 */
namespace TellaDor.Services
{
    public delegate void ServiceReady(IService service);

    public delegate void ServiceInitializationFailed(IService service, int groupCode, int errorCode, string reason);

    public interface IService
    {
        event ServiceReady OnServiceReady;
        event ServiceInitializationFailed OnServiceFailed;

        string ServiceName { get; }
        bool IsServiceReady { get; }
    }
}
