/*
 * Off, cruise or retarder auto speed, with the last two also available as preselected states.
 */
namespace VehicleDynamics
{
    public enum PreselectionAutoSpeedMode
    {
        Off = 0,
        Cruise = 1,
        Retarder = 2,
        CruisePreselected = 3,
        RetarderPreSelected = 4
    }
}
