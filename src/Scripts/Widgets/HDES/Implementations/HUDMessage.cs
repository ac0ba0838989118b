namespace TellaDor.HUD
{
    /// <summary>A HUD message that holds its text: the orchestrator hands one to its plugins to write their progress in.</summary>
    public class HUDMessage : IHUDMessage
    {
        public string message { get; set; }
    }
}
