namespace TellaDor.HUD
{
    /// <summary>The HUD message that shows the pedal indication panel (and hides it again).</summary>
    public class PedalIndicationMessageData : IHUDMessage
    {
        public string message { get; set; }
    }
}
