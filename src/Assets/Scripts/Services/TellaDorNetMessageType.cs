namespace TellaDor.Services
{
    public enum TellaDorNetMessageType : short
    {
        // The client is connected and its player waits for the exercise
        PlayerReady = 1003,
    }
}
