/*
 * Each value equals its cascade count, 1, 2 or 4, so casting to int gives the count.
 */
namespace TellaDor.Services.EnvironmentService.Shadow
{
    public enum ShadowCascades
    {
        NoCascades = 1,
        TwoCascades = 2,
        FourCascades = 4
    }
}
