/*
 * Restores an asset's editor controller from a saved TMAsset, taking over its id.
 */
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public class AssetController : ItemController
    {
        public void Restore(TMAsset item) => base.Restore(item);
    }
}
