namespace TellaDor.Services
{
    /// <summary>
    /// The session messages of the simulator's own network steps, sent as a <see cref="NetMessageType"/> id: they follow
    /// the session ids (EXERCISE_PARAMETERS, EXERCISE_PARAMETERS_REQUEST, CLIENT_NOT_READY).
    /// </summary>
    public enum TellaDorNetMessageType : short
    {
        // The client is connected and its player waits for the exercise
        PlayerReady = 1003,
    }
}
