namespace TellaDor.Configuration
{
    /// <summary>A settings asset that a service writes in the configuration, found by its type.</summary>
    public interface ISettings
    {
    }
}
