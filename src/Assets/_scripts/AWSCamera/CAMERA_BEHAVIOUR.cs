/*
 * Camera behaviours, from parenting, following and orbiting to free, VR and driver views.
 */
namespace TellaDor.Services.AWSCamera
{
    public enum CAMERA_BEHAVIOUR
    {
        PARENT,
        PARENT_FOLLOW,
        BLOCK_TRANSFORM,
        CLONE_TRANSFORM,
        SMOOTH_FOLLOW,
        ORBITAL,
        FREE,
        HEAD_OUT,
        VR,
        SIM_DRIVER,
        SIM_DRIVER_DETACHED,
        FORK_FOLLOW,
        BUCKET_FOLLOW,
        ROTATING_SEAT
    }
}
