/*
 * Glass states, and an interface that sets a windshield's interior glass state to one of them.
 */
namespace TellaDor.Vehicles
{
    public enum GLASS_STATE
    {
        BROKEN,
        MUD,
        CLEAN,
        NORMAL,
        SHOT,
        REPAIRED
    }

    public interface IWindshield
    {
        void SetInteriorGlassState(GLASS_STATE glassState);
    }
}
