/*
 * Reports an error by wrapping its group code, error code and message in an SMKException and
 * logging it through Debug.LogException, without throwing.
 */
using UnityEngine;

namespace TellaDor.Exceptions
{
    public class ErrorHandler : IErrorHandler
    {
        public void HandleError(int groupCode, int errorCode, string message)
        {
            Debug.LogException(new SMKException(groupCode, errorCode, message));
        }
    }
}
