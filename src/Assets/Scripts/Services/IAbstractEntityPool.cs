namespace TellaDor.Services
{
    /// <summary>A pool of the entities of the exercise, of type T, made on demand by their name and reused once released.</summary>
    public interface IAbstractEntityPool<T>
    {
    }
}
