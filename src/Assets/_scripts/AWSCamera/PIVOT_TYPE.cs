namespace TellaDor.Services.AWSCamera
{
    /// <summary>What a camera pivot is a place for: the driver's seat, an outside view, the driver's head out of the cab, or the scenery.</summary>
    public enum PIVOT_TYPE
    {
        DRIVING,
        EXTERNAL,
        HEAD_OUT,
        SCENE
    }
}
