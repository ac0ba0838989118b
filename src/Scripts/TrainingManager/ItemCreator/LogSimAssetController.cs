/*
 * Restores a log-sim asset's editor controller from its saved item, taking over its id.
 */
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public class LogSimAssetController : ItemController
    {
        public void Restore(TMLogSimAsset item) => base.Restore(item);
    }
}
