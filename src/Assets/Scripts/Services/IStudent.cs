namespace TellaDor.Services
{
    /// <summary>The trainee of the session.</summary>
    public interface IStudent
    {
        string Name { get; set; }
    }
}
