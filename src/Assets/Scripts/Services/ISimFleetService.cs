/*
 * Declares no members, so any class can implement it without adding code.
 */
namespace TellaDor.Services
{
    public interface ISimFleetService
    {
    }
}
