/*
 * Kinds of logic camera, chosen by a setting's CameraType field.
 */
namespace TellaDor.Services
{
    public enum LOGIC_CAMERAS
    {
        DRIVING,
        EXTERNAL,
        OTHER,
        PI_EXTERNAL,
        PO_EXTERNAL,
        PI_DRIVING_REPLAY,
        PO_DRIVING_REPLAY
    }
}
