namespace TellaDor.Services.TrainingManager
{
    /// <summary>The options panel of a pipe in the training manager's editor.</summary>
    public class PipeAssetController : AssetController
    {
    }
}
