/*
 * Shows a special screen by id in a given rectangle with optional extra arguments, and hides it
 * again by id.
 */
namespace TellaDor.Services
{
    public interface ISpecialScreenService
    {
        void ShowScreen(SpecialScreenID id, float xPos, float yPos, float width, float height, params object[] optionals);

        void HideScreen(SpecialScreenID id);
    }
}
