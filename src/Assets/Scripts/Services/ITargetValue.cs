/*
 * Declares no members; implementers satisfy it without adding any code.
 */
namespace TellaDor.Services
{
    public interface ITargetValue
    {
    }
}
