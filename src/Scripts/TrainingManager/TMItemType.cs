namespace TellaDor.Services.TrainingManager
{
    /// <summary>The kinds of item that the training manager's item creator places.</summary>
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
