/*
 * Holds a normalized brake value, a parking brake flag and the brake effectiveness.
 */
namespace VehicleDynamics
{
    public interface IXEBrakes
    {
        float NormalizedBrake { get; set; }
        bool ParkingBrake{ get; set; }
        float Effectiveness { get; set; }
    }
}
