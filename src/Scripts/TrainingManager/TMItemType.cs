/*
 * Kinds of training-manager item; None is the zero value, so an unset field reads as None.
 */
namespace TellaDor.Services.TrainingManager
{
    public enum TMItemType
    {
        None,
        SpawnPoint,
        Trigger,
        Asset,
        LogSimAsset,
        Indication,
        Pallet,
        Ditch,
        Pipe,
        Mound
    }
}
