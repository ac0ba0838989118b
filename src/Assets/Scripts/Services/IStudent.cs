/*
 * A student record with a settable name and CIP, both held as strings.
 */
namespace TellaDor.Services
{
    public interface IStudent
    {
        string Name { get; set; }

        string CIP { get; set; }
    }
}
