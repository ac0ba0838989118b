/*
 * Inclinometer component that adds no behaviour to its base.
 */
namespace VehicleDynamics
{
    public class InclinometerController : InclinometerComponent
    {
    }
}
