namespace TellaDor.HUD
{
    /// <summary>A screen of the HUD's stack of screens: it goes behind the screen shown over it, and back to the front.</summary>
    public interface IStackable
    {
        void GoBack();

        void GoFront();
    }
}
