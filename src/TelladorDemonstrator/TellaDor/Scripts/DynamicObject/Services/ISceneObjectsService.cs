/*
 * Receives notice that a pallet set has been unloaded.
 */
using Tellador.DynamicObject.AGX;

namespace Tellador.DynamicObject.Services
{
    public interface ISceneObjectsService
    {
        void NotifyUnloadedPallet(PalletSet pallet);
    }
}
