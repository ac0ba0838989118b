/*
 * Two grades of collision intensity, Soft and Hard, in that order.
 */
namespace TellaDor.Services.Infraction
{
    public enum CollisionIntensity
    {
        Soft,
        Hard
    }
}
