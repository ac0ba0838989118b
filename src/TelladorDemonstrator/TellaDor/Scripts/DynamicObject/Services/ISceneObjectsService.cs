using Tellador.DynamicObject.AGX;

namespace Tellador.DynamicObject.Services
{
    /// <summary>The dynamic objects of the scene: a pallet reports to it when it has been unloaded.</summary>
    public interface ISceneObjectsService
    {
        void NotifyUnloadedPallet(PalletSet pallet);
    }
}
