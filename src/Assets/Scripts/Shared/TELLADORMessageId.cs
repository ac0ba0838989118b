namespace Shared
{
    /// <summary>
    /// The message ids of the instructor panel's requests. The server broadcasts a request to the other clients as it
    /// comes, so each id is the one of the <see cref="NetMessageType"/> that its receivers handle.
    /// </summary>
    public enum TELLADORMessageId : short
    {
        PI_SPAWNREQUEST = (short)NetMessageType.PI_SPAWNRESPONSE,
        PI_USERSPAWNREQUEST = (short)NetMessageType.PI_USERSPAWNRESPONSE,
        PI_SPAWNONDEMANDREQUEST = (short)NetMessageType.PI_SPAWNATDISTANCEFROMPLAYER,
    }
}
