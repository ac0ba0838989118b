/*
 * Restores a pallet's editor controller from its saved item, taking over its id.
 */
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public class TMPalletController : ItemController
    {
        public void Restore(TMPallet item) => base.Restore(item);
    }
}
