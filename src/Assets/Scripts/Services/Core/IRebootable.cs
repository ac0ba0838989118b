using System.Collections;

namespace TellaDor.Services
{
    /// <summary>A scene service that can start over without the scene being loaded again: Reboot is run as a coroutine.</summary>
    public interface IRebootable
    {
        IEnumerator Reboot();
    }
}
