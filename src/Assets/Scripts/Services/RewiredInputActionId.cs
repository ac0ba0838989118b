/*
 * Named input action ids; Cancel maps to the previous-menu action.
 */
namespace TellaDor.Services
{
    public enum RewiredInputActionId
    {
        Cancel = RewiredActions.Menu_Previous_Menu
    }
}
