/// <summary>
/// Always reports that no XR device is present.
/// </summary>
public static class XRUtils
{
    public static bool DeviceIsPresent()
    {
        return false;
    }
}
