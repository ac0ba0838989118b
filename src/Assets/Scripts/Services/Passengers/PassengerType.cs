namespace TellaDor.Services.Passengers
{
    /// <summary>The kinds of bus passenger: a common one, one in a wheelchair; Yellow is the common passenger's model as the replay restores it.</summary>
    public enum PassengerType
    {
        Common,
        Handicapped,
        Yellow
    }
}
