/*
 * Tells whether a camera pivot belongs to the local vehicle or to a remote one; the camera service
 * registers pivots under each.
 */
namespace TellaDor.Services
{
    public enum PIVOT_SOURCE
    {
        LOCAL,
        REMOTE
    }
}
