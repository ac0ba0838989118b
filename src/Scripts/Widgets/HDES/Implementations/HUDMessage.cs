/*
 * Minimal IHUDMessage implementation holding one settable message string.
 */
namespace TellaDor.HUD
{
    public class HUDMessage : IHUDMessage
    {
        public string message { get; set; }
    }
}
