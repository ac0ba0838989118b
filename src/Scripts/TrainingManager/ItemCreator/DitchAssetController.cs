namespace TellaDor.Services.TrainingManager
{
    /// <summary>The options panel of a ditch in the training manager's editor.</summary>
    public class DitchAssetController : AssetController
    {
    }
}
