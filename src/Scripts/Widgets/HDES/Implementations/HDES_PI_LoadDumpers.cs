/*
 * Descriptor type with no members beyond what AbstractHComponentDescriptor gives.
 */
namespace TellaDor.HUD
{
    public class HDES_PI_LoadDumpers : AbstractHComponentDescriptor
    {
    }
}
