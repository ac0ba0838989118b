/*
 * Plain data for an info screen, carrying only a student flag.
 */
namespace TellaDor.HUD.DataObject
{
    public class InfoScreenData
    {
        public bool IsStudent;
    }
}
