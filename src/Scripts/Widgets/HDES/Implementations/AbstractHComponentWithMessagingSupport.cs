/*
 * Message API for HUD components: the obsolete string overload wraps text in a HUDMessage and
 * forwards it, while the parameterless ShowMessage and HideMessage do nothing.
 */
namespace TellaDor.HUD
{
    public abstract class AbstractHComponentWithMessagingSupport : AbstractHComponent, ICanShowMessages
    {
        [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
        public void ShowMessage()
        {
        }

        [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
        public void ShowMessage(string message)
        {
            ShowMessage(new HUDMessage { message = message });
        }

        public abstract void ShowMessage(IHUDMessage message);

        public void HideMessage()
        {
        }

        public abstract void HideMessage(IHUDMessage message);
    }
}
