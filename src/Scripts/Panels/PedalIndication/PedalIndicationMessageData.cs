/*
 * HUD message carrying one settable text string.
 */
namespace TellaDor.HUD
{
    public class PedalIndicationMessageData : IHUDMessage
    {
        public string message { get; set; }
    }
}
