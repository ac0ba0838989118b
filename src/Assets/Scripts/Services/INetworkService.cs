using System;

namespace TellaDor.Services
{
    /// <summary>The simulator's network session: the host that starts and stops, and whether this process is connected.</summary>
    public interface INetworkService
    {
        event Action OnHostStarted;
        event Action OnHostStopped;

        bool IsConnected();
    }
}
