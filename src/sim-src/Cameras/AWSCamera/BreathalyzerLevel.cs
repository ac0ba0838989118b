/*
 * Four breathalyzer levels; UserBehavior steps through them in this order.
 */
namespace TellaDor.Services
{
    public enum BreathalyzerLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH
    }
}
