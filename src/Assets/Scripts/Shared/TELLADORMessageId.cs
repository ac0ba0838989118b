/*
 * Each request id reuses the numeric value of a NetMessageType message, so both enums share those
 * numbers.
 */
namespace Shared
{
    public enum TELLADORMessageId : short
    {
        PI_SPAWNREQUEST = (short)NetMessageType.PI_SPAWNRESPONSE,
        PI_USERSPAWNREQUEST = (short)NetMessageType.PI_USERSPAWNRESPONSE,
        PI_SPAWNONDEMANDREQUEST = (short)NetMessageType.PI_SPAWNATDISTANCEFROMPLAYER,
    }
}
