namespace Tellador.DynamicObject.Services
{
    /// <summary>A module that counts the cargo that the trainee moves, as its exercise asks: started, reset and ended with it.</summary>
    public interface ICargoModule
    {
        void Initialize();
        void Start();
        void Reset();
        void End();
    }
}
