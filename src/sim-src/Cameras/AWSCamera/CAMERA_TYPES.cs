/*
 * Lists the five kinds of camera: driving, external, free, scenery and traffic.
 */
namespace TellaDor.Services
{
    public enum CAMERA_TYPES
    {
        DRIVING_CAMERA,
        EXTERNAL_CAMERA,
        FREE_CAMERA,
        SCENERY_CAMERA,
        TRAFFIC_CAMERA
    }
}
