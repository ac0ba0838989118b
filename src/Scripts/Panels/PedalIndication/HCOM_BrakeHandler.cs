namespace TellaDor.HUD
{
    /// <summary>The brake pedal of the pedal indication panel.</summary>
    public class HCOM_BrakeHandler : HCOM_PedalHandler
    {
    }
}
