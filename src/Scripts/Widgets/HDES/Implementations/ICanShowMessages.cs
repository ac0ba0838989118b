namespace TellaDor.HUD
{
    /// <summary>A screen that shows the HUD's messages, such as the progress of the exercise's loading.</summary>
    public interface ICanShowMessages
    {
        [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
        void ShowMessage();

        [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
        void ShowMessage(string message);

        void ShowMessage(IHUDMessage message);

        void HideMessage();

        void HideMessage(IHUDMessage message);
    }
}
