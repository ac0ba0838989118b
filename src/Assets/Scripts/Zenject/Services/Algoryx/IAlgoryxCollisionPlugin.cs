namespace TellaDor.Services.Algoryx
{
    /// <summary>A plugin of the collisions service; the service hands out the plugin that is of the type asked for.</summary>
    public interface IAlgoryxCollisionPlugin
    {
        T GetPlugin<T>() where T : class;
    }
}
