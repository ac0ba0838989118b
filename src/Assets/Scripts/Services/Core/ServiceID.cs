/*
 * Numeric service identifiers; holds the one for the vegetation service.
 */
namespace TellaDor.Services
{
    public static class ServiceID
    {
        public const int Vegetation = 10;
    }
}
