/// <summary>
/// Ties input names to RewiredActions ids: a dump constant, and an enum whose values are the gear
/// and turtle-mode action ids.
/// </summary>
public class InputAction
{
    public const int ControlDump = RewiredActions.Machinery_Dump;

    public enum TYPE
    {
        GearParking = RewiredActions.Gearbox_Parking,
        GearReverse = RewiredActions.Gearbox_Reverse,
        GearNeutral = RewiredActions.Gearbox_Neutral,
        Turtle_Mode = RewiredActions.Machinery_TurtleMode,
    }
}
