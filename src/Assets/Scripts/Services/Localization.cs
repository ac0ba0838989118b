/*
 * A static entry point for translated text; while no service is set, Get returns the key itself.
 */
namespace TellaDor.Services
{
    public static class Localization
    {
        internal static ILocalizationService Service;

        public static string Get(string key)
        {
            return Service != null ? Service.Get(key) : key;
        }
    }
}
