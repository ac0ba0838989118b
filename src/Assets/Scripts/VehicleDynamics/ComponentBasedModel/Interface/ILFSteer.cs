/*
 * Extends steering with a wheel angle, a delta angle and a wheel mode chosen from
 * LateralForkliftWheelMode.
 */
namespace VehicleDynamics {
    public interface ILFSteer : ISteer
    {
        float WheelAngle { get; set; }
        LateralForkliftWheelMode WheelMode { get; set; }
        float DeltaAngle { get; set; }
    }
    public enum LateralForkliftWheelMode {
        Mode_Standard = 0,
        Mode_180 = 1,
        Mode_360 = 2,
    }
}
