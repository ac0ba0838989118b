/*
 * Selects the PI camera, the PO camera or both; the later names alias the earlier ones.
 */
namespace TellaDor.Services
{
    public enum APPLY_ON_CAMERA
    {
        PI_CAMERA,
        PO_CAMERA,
        BOTH,
        PERSPECTIVE_POINT = PI_CAMERA,
        PROJECTION_OPTIONS = PO_CAMERA,
        BOTH_PI_AND_PO = BOTH
    }
}
