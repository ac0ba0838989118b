namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The thickness of the snow on the deformable surface, in centimetres.</summary>
    public enum ThicknessSnowMode
    {
        Snow0,
        Snow15,
        Snow30,
        Snow40,
    }
}
