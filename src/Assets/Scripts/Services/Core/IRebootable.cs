/*
 * Reboot returns an IEnumerator, so a reboot can proceed step by step.
 */
using System.Collections;

namespace TellaDor.Services
{
    public interface IRebootable
    {
        IEnumerator Reboot();
    }
}
