/*
 * Contract for a collision plugin that hands out a plugin by type.
 */
namespace TellaDor.Services.Algoryx
{
    public interface IAlgoryxCollisionPlugin
    {
        T GetPlugin<T>() where T : class;
    }
}
