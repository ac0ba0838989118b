namespace TellaDor.Services.TrainingManager
{
    /// <summary>The options panel of an indication in the training manager's editor.</summary>
    public class IndicationController : AssetController
    {
    }
}
