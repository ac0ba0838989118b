namespace TellaDor.Services.VR
{
    /// <summary>Tells whether the simulator runs with a virtual-reality headset.</summary>
    public interface IGlobalVRService : IGlobalService
    {
        bool IsVR();
    }
}
