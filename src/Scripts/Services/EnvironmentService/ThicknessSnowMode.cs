/*
 * Four modes in fixed order; their ordinals run from 0 to 3, not the numbers in their names.
 */
namespace TellaDor.Services.EnvironmentService
{
    public enum ThicknessSnowMode
    {
        Snow0,
        Snow15,
        Snow30,
        Snow40,
    }
}
