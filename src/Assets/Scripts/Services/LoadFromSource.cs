/*
 * Names the two places a load can come from: Build or Bundle.
 */
namespace TellaDor.Services
{
    public enum LoadFromSource
    {
        Build,
        Bundle
    }
}
