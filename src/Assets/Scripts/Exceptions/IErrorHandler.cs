/*
 * Contract for reporting an error by group code, error code and message.
 */
namespace TellaDor.Exceptions
{
    public interface IErrorHandler
    {
        void HandleError(int groupCode, int errorCode, string message);
    }
}
