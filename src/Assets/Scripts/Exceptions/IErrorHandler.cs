namespace TellaDor.Exceptions
{
    /// <summary>Handles the errors of the replay's services.</summary>
    public interface IErrorHandler
    {
        /// <summary>Reports an error by its group code, its code within the group and its message.</summary>
        void HandleError(int groupCode, int errorCode, string message);
    }
}
