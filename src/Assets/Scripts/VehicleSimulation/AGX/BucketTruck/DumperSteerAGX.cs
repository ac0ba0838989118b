/*
 * Steers a dumper by giving the same target angle to the position lock controller on each of the
 * two wheel-angle constraints. Init must run before OnUpdate or ToString, because it fetches and
 * initializes both lock controllers, converts MaxTurnDegrees to radians and sets Effectiveness to
 * 1. OnUpdate then writes NormalizedSteer times the radian limit to both wheels, but only while
 * Effectiveness is exactly 1.
 */
using AGXUnity;
using AGXUnity.Utils;
using System.Text;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class DumperSteerAGX : BaseVehicleComponent, ISteer
    {
        private StringBuilder _sb = new StringBuilder();
        /// <summary>
        /// Radian steering limit; it stays 1 until Init derives it from MaxTurnDegrees.
        /// </summary>
        private float maxRad = 1;

        public float NormalizedSteer { get; set; }
        public float Effectiveness { get; set; }
        public float CurrentSteer { get; }
        public float MaxTurnDegrees = 40;

        [UnityEngine.SerializeField]
        private Constraint consAngleLeftWheel;

        [UnityEngine.SerializeField]
        private Constraint consAngleRightWheel;

        private AGXUnity.LockController _leftWheelLockController;
        private AGXUnity.LockController _rightWheelLockController;

        public override void Init()
        {
            // Index 1 takes the second LockController component on each constraint, so a
            // constraint with fewer than two of them throws here.
            _leftWheelLockController = consAngleLeftWheel.GetComponents<AGXUnity.LockController>()[1]; //Position
            _rightWheelLockController = consAngleRightWheel.GetComponents<AGXUnity.LockController>()[1];

            _leftWheelLockController.GetInitialized<LockController>();
            _rightWheelLockController.GetInitialized<LockController>();

            // With the default 40 degrees this gives about 0.698 radians.
            maxRad = (float)agx.agxSWIG.degreesToRadians(MaxTurnDegrees);

            Effectiveness = 1f;
        }

        public override void OnUpdate()
        {
            // This is an exact float comparison, so any other Effectiveness value leaves both
            // wheels at their last positions.
            if (Effectiveness == 1f)
            {
                SetSteer();
            }
        }

        //Calculos para el Steer y los Wheels
        private void SetSteer()
        {
            // Both wheels get one shared angle; a NormalizedSteer of 0.5 with a 40 degree limit
            // gives about 0.349 radians.
            _leftWheelLockController.Position = NormalizedSteer * maxRad;
            _rightWheelLockController.Position = NormalizedSteer * maxRad;
        }

        public override string ToString()
        {
            // The shared builder is cleared so that each call starts from empty text.
            _sb.Clear();
            _sb.Append("-- Steer Info ---\n");
            _sb.Append($"Normalized Steer: {NormalizedSteer:F3}\n");
            _sb.Append($"Effectiveness Steer: {Effectiveness:F3}\n");
            _sb.Append($"Left Wheel  -> Position [{_leftWheelLockController.Position:F3}]\n");
            _sb.Append($"Right Wheel -> Position [{_rightWheelLockController.Position:F3}]\n");

            return _sb.ToString();
        }
    }
}
