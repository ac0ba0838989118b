namespace TellaDor.HUD
{
    /// <summary>The accelerator pedal of the pedal indication panel.</summary>
    public class HCOM_AcceleratorHandler : HCOM_PedalHandler
    {
    }
}
