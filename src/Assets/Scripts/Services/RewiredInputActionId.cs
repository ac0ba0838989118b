namespace TellaDor.Services
{
    /// <summary>The menus' input actions that the screens subscribe to by id (the ids of RewiredActions).</summary>
    public enum RewiredInputActionId
    {
        Cancel = RewiredActions.Menu_Previous_Menu
    }
}
