/*
 * Carries one read-only flag, Inside, set at construction.
 */
namespace TellaDor.Services
{
    public class VehicleEnterInZone
    {
        public VehicleEnterInZone(bool inside)
        {
            Inside = inside;
        }

        public bool Inside { get; }
    }
}
