/*
 * Maps camera head-left and head-right looking to Rewired action ids.
 */
namespace TellaDor.Services.AWSCamera
{
    public static class Input
    {
        public const int LookLeftkey = RewiredActions.Camera_HeadLeft;
        public const int LookRightKey = RewiredActions.Camera_HeadRight;
    }
}
