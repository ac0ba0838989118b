namespace TellaDor.Services
{
    /// <summary>The texts of the program in the language chosen: a text by its key, the settings that change with the language, and the language to use.</summary>
    public interface ILocalizationService
    {
        /// <summary>The text of that key in the current language.</summary>
        string Get(string key);

        /// <summary>The setting of type T for the current language.</summary>
        T GetSetting<T>();

        void SetCurrentLanguage(string language);
    }
}
