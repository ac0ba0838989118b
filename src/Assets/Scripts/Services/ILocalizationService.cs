/*
 * Localized text by key, typed settings and the choice of current language.
 */
namespace TellaDor.Services
{
    public interface ILocalizationService
    {
        string Get(string key);

        T GetSetting<T>();

        void SetCurrentLanguage(string language);
    }
}
