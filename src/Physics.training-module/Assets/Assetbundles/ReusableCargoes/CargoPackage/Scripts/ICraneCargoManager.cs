/// <summary>
/// Contract exposing crane cargo descriptors, setup with a hook controller, lookup of a download
/// zone by name, and disposal.
/// </summary>
public interface ICraneCargoManager
{
    CraneCargoDescriptor[] CraneCargoDescriptors { get; }

    void Initialize(IHookCargoController hookCargoController);

    DownloadCargoZoneDescriptor GetDownloadZone(string name);

    void Dispose();
}
