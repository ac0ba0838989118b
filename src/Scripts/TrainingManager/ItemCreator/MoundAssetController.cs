namespace TellaDor.Services.TrainingManager
{
    /// <summary>The options panel of a mound in the training manager's editor.</summary>
    public class MoundAssetController : AssetController
    {
    }
}
