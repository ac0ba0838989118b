/*
 * Button positions; ChangeSprite appends the member name to build a sprite name.
 */
namespace TellaDor.HUD
{
    public enum BUTTON_POSITION_SPRITE
    {
        FIRST,
        LAST,
        ALONE
    }
}
