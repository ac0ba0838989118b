namespace TellaDor.Services
{
    public delegate void ServiceReady(IService service);

    public delegate void ServiceInitializationFailed(IService service, int groupCode, int errorCode, string reason);

    /// <summary>A service that reports when it is ready or that its initialization failed.</summary>
    public interface IService
    {
        event ServiceReady OnServiceReady;
        event ServiceInitializationFailed OnServiceFailed;

        string ServiceName { get; }
        bool IsServiceReady { get; }
    }
}
