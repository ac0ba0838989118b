namespace TellaDor.Exceptions
{
    /// <summary>Handles the errors of the replay's services.</summary>
    public interface IErrorHandler
    {
    }
}
