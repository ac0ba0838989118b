/*
 * Takes whole, hand, front and rear brake inputs and a retarder level that can be set directly or
 * stepped. Blocking is keyed to an object and has a forced release.
 */
namespace VehicleDynamics {
    public interface IVehicleBrakes
    {
        void SetBrakesInput(float ratio);
        void SetHandbrakeInput(float ratio);
        void SetFrontBrakeInput(float ratio);
        void SetRearBrakeInput(float ratio);
        void SetRetarderLevel(int value);
        void SetNextRetarderLevel();
        void SetPreviousRetarderLevel();
        float FrontBrake { get; }
        float RearBrake { get; }
        bool IsBlocked { get; }

        void Block(object obj);
        void Unblock(object obj);

        /// <summary>
        /// Takes no object, unlike Block and Unblock.
        /// </summary>
        void ForceUnblock();
        int RetarderLevel();

        int RetarderTorque();

        float NormalizedBrakeTorque { get; set; }
        float Effectiveness { get; set; }
        float NormalizedHandBrakeTorque { get; set; }
        bool HandBrakeEngaged { get; set; }
    }
}
