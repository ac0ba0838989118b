namespace TellaDor.Services
{
    /// <summary>The kinds of logic camera, each with its own setting: the trainee's driving view, the external and other views, and the instructor's (PI) and observer's (PO) views.</summary>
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
