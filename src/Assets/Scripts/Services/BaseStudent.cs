namespace TellaDor.Services
{
    public class BaseStudent : IStudent
    {
        public string Name { get; set; } = string.Empty;
    }
}
