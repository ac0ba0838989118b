/*
 * A student record whose Name and CIP start as empty strings rather than null.
 */
namespace TellaDor.Services
{
    public class BaseStudent : IStudent
    {
        public string Name { get; set; } = string.Empty;
        public string CIP { get; set; } = string.Empty;
    }
}
