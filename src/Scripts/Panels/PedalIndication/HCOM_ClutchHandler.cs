namespace TellaDor.HUD
{
    /// <summary>The clutch pedal of the pedal indication panel.</summary>
    public class HCOM_ClutchHandler : HCOM_PedalHandler
    {
    }
}
