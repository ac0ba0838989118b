/*
 * Plain data bus with no writers of its own, filled only by whoever calls Write.
 */
namespace TellaDor.Services
{
    public class ReplayDataBusService : DataBus
    {
    }
}
