/// <summary>
/// The virtual-reality (XR) device of the machine. No XR runtime is available to this player, so no headset is ever
/// present.
/// </summary>
public static class XRUtils
{
    public static bool DeviceIsPresent()
    {
        return false;
    }
}
