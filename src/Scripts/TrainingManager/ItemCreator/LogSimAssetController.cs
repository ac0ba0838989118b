using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The options panel of a logistics asset in the training manager's editor.</summary>
    public class LogSimAssetController : ItemController
    {
        public void Restore(TMLogSimAsset item) => base.Restore(item);
    }
}
