namespace TellaDor.HUD
{
    /// <summary>A HUD screen that holds only its components: the instrument panels and the popups.</summary>
    public class HScreen : AbstractHScreen
    {
    }
}
