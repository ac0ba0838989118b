/*
 * Concrete AbstractHScreen that adds nothing, so it can be instantiated directly.
 */
namespace TellaDor.HUD
{
    public class HScreen : AbstractHScreen
    {
    }
}
