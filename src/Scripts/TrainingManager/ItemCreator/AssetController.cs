using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The options panel of an asset in the training manager's editor.</summary>
    public class AssetController : ItemController
    {
        public void Restore(TMAsset item) => base.Restore(item);
    }
}
