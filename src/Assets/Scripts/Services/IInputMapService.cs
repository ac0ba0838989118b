namespace TellaDor.Services
{
    // The input players, maps and keyboard layouts that are active, by name.
    public interface IInputMapService
    {
        bool IsPlayerEnabled(string playerName);
        void SetMapEnabled(string mapCategory, bool enabled);
        void SetLayoutEnabled(string layoutName);
    }
}
