/*
 * Adds nothing to AssetController; it only gives scene objects a distinct component type.
 */
namespace TellaDor.Services.TrainingManager
{
    public class MoundAssetController : AssetController
    {
    }
}
