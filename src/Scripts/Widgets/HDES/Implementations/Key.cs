/*
 * Two-state value with explicit numbers: OFF is 0 and ON is 1.
 */
namespace TellaDor.HUD
{
    public enum Key
    {
        OFF = 0,
        ON = 1,
    }
}
