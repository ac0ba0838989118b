namespace TellaDor.Services
{
    /// <summary>The program's texts by their keys, as the localization service of the program gives them (a key as it is before the service is made).</summary>
    public static class Localization
    {
        internal static ILocalizationService Service;

        public static string Get(string key)
        {
            return Service != null ? Service.Get(key) : key;
        }
    }
}
