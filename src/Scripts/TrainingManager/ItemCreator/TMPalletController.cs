using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>A pallet of the exercise in the training manager's editor.</summary>
    public class TMPalletController : ItemController
    {
        public void Restore(TMPallet item) => base.Restore(item);
    }
}
