/*
 * Generic interface that declares no members.
 */
namespace TellaDor.Services
{
    public interface IAbstractEntityPool<T>
    {
    }
}
