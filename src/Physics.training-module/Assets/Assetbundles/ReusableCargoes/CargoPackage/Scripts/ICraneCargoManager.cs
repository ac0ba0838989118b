/// <summary>The cargoes of the scene that a crane moves, and the zones where they are downloaded.</summary>
public interface ICraneCargoManager
{
    CraneCargoDescriptor[] CraneCargoDescriptors { get; }

    void Initialize(IHookCargoController hookCargoController);

    DownloadCargoZoneDescriptor GetDownloadZone(string name);

    void Dispose();
}
