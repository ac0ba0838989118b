/*
 * Contract for a HUD message carrying a single settable string.
 */
namespace TellaDor.HUD
{
    public interface IHUDMessage
    {
        string message { get; set; }
    }
}
