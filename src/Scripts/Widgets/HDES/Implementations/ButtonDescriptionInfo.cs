/*
 * Plain data holder for a button's title, description, icon and mini icon strings.
 */
namespace TellaDor.HUD
{
    public class ButtonDescriptionInfo
    {
        public string Title;
        public string Description;
        public string Icon;
        public string MiniIcon;
    }
}
