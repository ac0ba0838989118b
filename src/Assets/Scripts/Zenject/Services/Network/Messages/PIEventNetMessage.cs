namespace TellaDor.Services.Network.Messages
{
    /// <summary>An input action that the instructor panel presses on the trainee's machine, by its Rewired action id.</summary>
    public class PIEventNetMessage : BaseNetMessage
    {
        public int actionId;
    }
}
