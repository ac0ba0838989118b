namespace TellaDor.Services.AWSCamera
{
    /// <summary>The input actions that the camera behaviours read: the driver looking to the left and to the right.</summary>
    public static class Input
    {
        public const int LookLeftkey = RewiredActions.Camera_HeadLeft;
        public const int LookRightKey = RewiredActions.Camera_HeadRight;
    }
}
