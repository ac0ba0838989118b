/*
 * Gear box that computes its ratio from a serialized gear table. Each Update outside N takes the
 * desired ratio from GetDesiredGearRatio, multiplies it by turtleMod when rabbit mode is off and
 * by turningMod while turning, smooths it with UpdateGearRatio and applies it. For example, 2 ×
 * 1.5 × 1.5 gives 4.5. GetCurrentGear also counts calls while the drivetrain works, which gives
 * the reverse-time percentage, and feeds gear changes into a running average.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class DozerGearBox : XEGearBox
    {
        [SerializeField]
        private float[] gears;
        [SerializeField]
        private float turtleMod = 1.5f;
        [SerializeField]
        private float turningMod = 1.5f;
        public bool isTurning = false;
        int _gearCount; 

        float _gearTotal;
        float lastGear;

        float _totalTime;
        float _reverseGearTimeOn;

        IRabbitTurtleComponent _rabbitTurtleComponent;

        /// <summary>
        /// Initialize must run before Update, since Update reads _rabbitTurtleComponent without a
        /// null check.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            _rabbitTurtleComponent = GetComponent<IRabbitTurtleComponent>();
        }
        protected override void Update()
        {

            if (leverGear != LeverGears.N)
            {
                desiredGearRatio = GetDesiredGearRatio();

                
                if (_rabbitTurtleComponent.IsRabbitModeActive == false)
                {
                    
                    desiredGearRatio *= turtleMod;
                }

                if (isTurning)
                {
                    desiredGearRatio *= turningMod;
                }

                currentGearRatio = UpdateGearRatio(desiredGearRatio);

                gear.setGearRatio(currentGearRatio);

            }
            else
            {
                // setGearRatio is not called in N, so the gear keeps its last applied ratio while
                // the fields read 0.
                desiredGearRatio = currentGearRatio = 0;
            }
        }

        protected override float GetCurrentGear()
        {
            float gear = 0;

            // Counts calls rather than seconds, so the reverse percentage depends on how often
            // GetCurrentGear is called.
            if (_driveTrain.IsWorking())
                _totalTime++;


            if (leverGear == LeverGears.R)
            {
                // The enum value is used as an index, so gears needs an entry for every reverse
                // and forward value.
                gear = gears[(int)_current.reverseGear];

                if (_driveTrain.IsWorking())
                    _reverseGearTimeOn++;
            }
            else if (leverGear == LeverGears.F)
            {
                gear = gears[(int)_current.forwardGear];
            }

            // The average advances only on a gear change, so it weights gears by changes, not
            // time. For example, gear 2 then gear 3 averages 2.5 however long each was held.
            if (_driveTrain.IsWorking() && lastGear != gear)
            {

                SetAvgGear(gear);
                
            }

            lastGear = gear;

            return gear;
        }

        protected override float GetReverseGearPercentage()
        {
            if (_totalTime == 0)
                return 0;
            // For example, 30 reverse counts out of 120 gives 25.
            return (_reverseGearTimeOn / _totalTime) * 100;
        }
        protected override void SetAvgGear(float gear)
        {
            _gearTotal += gear;
            _gearCount++;

            _avgGear = _gearTotal / _gearCount;
        }
    }
}
