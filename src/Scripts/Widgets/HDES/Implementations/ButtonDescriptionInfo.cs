namespace TellaDor.HUD
{
    /// <summary>What a button of the menus describes when it is selected (sent through the HUD's event hub): its title and description keys and its icons.</summary>
    public class ButtonDescriptionInfo
    {
        public string Title;
        public string Description;
        public string Icon;
        public string MiniIcon;
    }
}
