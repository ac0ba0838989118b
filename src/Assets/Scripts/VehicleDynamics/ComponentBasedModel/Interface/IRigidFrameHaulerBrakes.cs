/*
 * Brakes of a rigid-frame hauler: load-dump and parking flags, a blocked state, service and
 * retarder levels, and a combined retarder-and-service setter. It also has an explicit Update
 * method and receives the vehicle and its physics.
 */
namespace VehicleDynamics
{
    public interface IRigidFrameHaulerBrakes : IVehiclePhysicsReliant, IVehicleReliant
    {
        bool LoadDumpBrake { get; }
        bool ParkingBrake { get; }
        bool BlockedBrakes { get; }
        float ServiceBrake { get; }
        float RetarderPedal { get; }

        void SetLoadDumpBrake(bool value);
        void SetParkingBrake(bool value);
        void SetRetarderBrake(float value);
        void SetServiceBrake(float value);
        void SetRetarderAndServiceBrake(float value);
        void Update();
    }
}
