using UnityEngine;

namespace TellaDor.Exceptions
{
    /// <summary>Reports an error as the simulator's own exception, in the log.</summary>
    public class ErrorHandler : IErrorHandler
    {
        public void HandleError(int groupCode, int errorCode, string message)
        {
            Debug.LogException(new SMKException(groupCode, errorCode, message));
        }
    }
}
