/*
 * Subclass of HCOM_PedalHandler with no members of its own.
 */
namespace TellaDor.HUD
{
    public class HCOM_AcceleratorHandler : HCOM_PedalHandler
    {
    }
}
