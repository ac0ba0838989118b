namespace TellaDor.HUD
{
    /// <summary>A message that the HUD shows, such as the progress of the exercise's loading.</summary>
    public interface IHUDMessage
    {
        string message { get; set; }
    }
}
