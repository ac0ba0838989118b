/// <summary>An input action of the simulator; TYPE names the actions by their Rewired action id (RewiredActions).</summary>
public class InputAction
{
    /// <summary>The dump body's lever.</summary>
    public const int ControlDump = RewiredActions.Machinery_Dump;

    public enum TYPE
    {
        GearParking = RewiredActions.Gearbox_Parking,
        GearReverse = RewiredActions.Gearbox_Reverse,
        GearNeutral = RewiredActions.Gearbox_Neutral,
        Turtle_Mode = RewiredActions.Machinery_TurtleMode,
    }
}
