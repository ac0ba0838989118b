namespace TellaDor.Services
{
    /// <summary>Shows the instructional screens of the special-screen database over the HUD, and hides them.</summary>
    public interface ISpecialScreenService
    {
        /// <summary>Shows the screen at that place and size (pixels from the display's bottom left); the optionals go to the screen (a GIF's folder and fps, a video's name).</summary>
        void ShowScreen(SpecialScreenID id, float xPos, float yPos, float width, float height, params object[] optionals);

        void HideScreen(SpecialScreenID id);
    }
}
