/*
 * Cargo module lifecycle contract with Initialize, Start, Reset and End steps.
 */
namespace Tellador.DynamicObject.Services
{
    public interface ICargoModule
    {
        void Initialize();
        void Start();
        void Reset();
        void End();
    }
}
