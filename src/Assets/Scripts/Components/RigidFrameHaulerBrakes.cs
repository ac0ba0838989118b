/*
 * Turns driver brake commands into input-channel values on a diesel-electric physics controller,
 * converting pedal fractions with Utils.Float2ODBII. Each Update first blocks the gearbox while
 * either physical brake switch is on. It then decides whether a just-pressed parking or load-dump
 * brake may engage, which is refused if the vehicle is moving, and keeps the ignition blocker in
 * step. SetVehicle and SetVehiclePhysics must both run before any Set method or Update, since they
 * supply the gearbox, the ignition controller and the physics controller. While the vehicle is
 * nearly stopped in gear with the throttle released, the service pedal is forced to full.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class RigidFrameHaulerBrakes : IRigidFrameHaulerBrakes, IVehiclePhysicsReliant, IVehicleReliant
    {
        /// <summary>
        /// This is the requested state. The physics switch can stay off while BlockedBrakes is
        /// true.
        /// </summary>
        public bool LoadDumpBrake { get; protected set; }
        public bool ParkingBrake { get; private set; }
        public bool BlockedBrakes { get; protected set; }

        protected VPDieselElectricController VPvehicle;
        private IGearbox gearbox;
        protected IIgnitionControllerWithBlocker ignitionController;
        private bool isGearboxBlocked = false;
        /// <summary>
        /// Set only on an off-to-on change, and cleared at the end of every
        /// ResolveParkingBrakesBlocking, so the speed check sees each press for exactly one Update.
        /// </summary>
        protected bool anyParkingBrakeJustPressed = false;
        private float initialFrontBrakesTorque = 0;
        private float initialRearBrakesTorque = 0;
        private float initialMaxServiceToRetarderInput = 0;


        public float ServiceBrake { get; private set; }

        public float RetarderPedal { get; private set; }

        public virtual void SetLoadDumpBrake(bool value)
        {
            // Unlike SetParkingBrake, this writes no input channel. The request reaches physics
            // only through loadDumpBrakeSwitch in ResolveParkingBrakesBlocking.
            if(LoadDumpBrake != value)
            {
                LoadDumpBrake = value;
                anyParkingBrakeJustPressed = value;
            }
        }

        public void SetParkingBrake(bool value)
        {
            if (ParkingBrake != value)
            {
                ParkingBrake    = value;
                anyParkingBrakeJustPressed  = value;

                // 10000 is full scale on this channel, the same value that AutoBrakeEnable divides
                // throttle by to get a 0..1 ratio.
                VPvehicle.data.Set(Channel.Input, eInputs.iParkingBrake, ParkingBrake ? 10000 : 0);
            }
        }

        public void SetRetarderBrake(float value)
        {
            RetarderPedal = value;
            VPvehicle.data.Set (Channel.Input, eInputs.iRetarder, Utils.Float2ODBII(RetarderPedal));
        }

        public void SetServiceBrake(float value)
        {
            // Under auto-brake the ServiceBrake property is left at its previous value, but the
            // pedal channel is forced to full.
            if (!AutoBrakeEnable())
            {
                ServiceBrake = value;
                VPvehicle.data.Set(Channel.Input, eInputs.iBrakePedal, Utils.Float2ODBII(ServiceBrake));
            }
            else
            {
                VPvehicle.data.Set(Channel.Input, eInputs.iBrakePedal, 10000);
            }
        }

        /// <summary>
        /// Splits one lever across two brakes: the first half drives the retarder from 0 to 1, and
        /// the second half holds the retarder at 1 while adding the service brake. For example, 0.3
        /// gives retarder 0.6 and service 0, and 0.75 gives retarder 1 and service 0.5.
        /// </summary>
        public void SetRetarderAndServiceBrake(float value)
        {
            float retarder  = 0;
            float service   = 0;

            if (!AutoBrakeEnable())
            {
                if (value < 0.5)
                    retarder = value * 2;
                else
                {
                    retarder = 1;
                    service = (value - 0.5f) * 2;
                }

                RetarderPedal = retarder;
                ServiceBrake = service;
            }
            else
            {
                // With auto-brake active, the retarder channel is written as 0 and the service
                // brake as full, and neither property changes.
                service = 1;
            }

            VPvehicle.data.Set(Channel.Input, eInputs.iRetarder, Utils.Float2ODBII(retarder));
            VPvehicle.data.Set(Channel.Input, eInputs.iBrakePedal, Utils.Float2ODBII(service));
        }

        /// <summary>
        /// Called from "VehicleEntity". Any changes in this method value should not be directly accessed in subclasses!
        /// </summary>
        public void Update()
        {
            // The gearbox check reads the physics switches left by the previous Update, before
            // ResolveParkingBrakesBlocking rewrites them for this one.
            ResolveGearBoxBlocking();
            ResolveParkingBrakesBlocking();
        }

        public void SetVehicle(Vehicle vehicle)
        {
            gearbox = vehicle.GetInteriorComponent<IGearbox>();

            vehicle.GetInteriorComponent<IVehicleInput>().SetBrakeBusChannel(eInputs.iBrakePedal);

            ignitionController = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();
            // The engine cannot be started until the parking brake is on.
            ignitionController.SetBlocked(this, !ParkingBrake);
            
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // A hard cast, so a physics base of any other type throws InvalidCastException.
            VPvehicle = (VPDieselElectricController)vehiclebase;
            initialFrontBrakesTorque = VPvehicle.frontServiceBrakeTorque;
            initialRearBrakesTorque = VPvehicle.rearServiceBrakeTorque;
            initialMaxServiceToRetarderInput = VPvehicle.maxServiceToRetarderInput;
        }
        
        /// <summary>
        /// If any parking brake is on, block the transmission in order to prevent vehicle from starting
        /// </summary>
        private void ResolveGearBoxBlocking()
        {
            
            if (VPvehicle.loadDumpBrakeSwitch || VPvehicle.parkingBrakeSwitch)
            {
                // isGearboxBlocked caches the last state, so gearbox.SetBlocked is called only on
                // transitions and not every frame.
                if (!isGearboxBlocked)
                {
                    isGearboxBlocked = true;
                    gearbox.SetBlocked(isGearboxBlocked);
                }
            }

            if (!VPvehicle.loadDumpBrakeSwitch && !VPvehicle.parkingBrakeSwitch)
            {
                
                if (isGearboxBlocked)
                {
                    isGearboxBlocked = false;
                    gearbox.SetBlocked(isGearboxBlocked);
                }
            }
            
        }

        /// <summary>
        /// Example: parking is pressed at speed 3, so BlockedBrakes becomes true, the switch stays
        /// off and the ignition stays blocked. The block lifts only once both parking and load-dump
        /// requests are off. Pressing again at standstill then applies the brake.
        /// </summary>
        protected virtual void ResolveParkingBrakesBlocking()
        {
            // si la velocidad está por debajo de 0,1 permitimos al freno activarse
            if (anyParkingBrakeJustPressed && VPvehicle.speed > 0.1f)
            {
                BlockedBrakes = true;
            }

            else
            {
                if (!ParkingBrake && !LoadDumpBrake && BlockedBrakes)
                {
                    BlockedBrakes = false;
                }
            }

            // The physics switches follow the requests only while the brakes are not blocked.
            VPvehicle.parkingBrakeSwitch    = ParkingBrake && !BlockedBrakes;
            VPvehicle.loadDumpBrakeSwitch   = LoadDumpBrake && !BlockedBrakes;
            
            ignitionController.SetBlocked(this, BlockedBrakes || !ParkingBrake);
            anyParkingBrakeJustPressed = false;
        }
        
        private bool AutoBrakeEnable()
        {
            // All four must hold: speed under 0.5, an automatic gear other than N, throttle at or
            // below 10% of full scale, and auto speed mode off.
            return VPvehicle.speed < 0.5f && gearbox.GetAutomaticMode() != GearboxAutomaticGear.N && VPvehicle.data.Get(Channel.Input, eInputs.iThrottle)/10000f <= 0.1f && VPvehicle.autoSpeedMode == VPDieselElectricController.AutoSpeedMode.Off;
        }
    }
}
