/*
 * Exception codes as an enum; its single value marks a repeated initialization.
 */
namespace TellaDor.Services
{
    public enum ExceptionCode
    {
        ALREADY_INITIALIZED = 1
    }
}
