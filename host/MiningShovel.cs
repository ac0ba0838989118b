/*
 * Registers the mining shovel's pieces and builds its physics on top of the excavator's.
 * MiningShovelPieces registers the infraction filter for the machine's name, then hands Pieces the
 * physics builder and a root callback that rigs the input modules and adds the log.
 * MiningShovelPhysics builds the excavator's physics, renames its machine, makes the chassis
 * heavier, hinges a clam to it and adds the mode, prelubrication and breakdown components. Those
 * components are what the input modules drive and what the log reads. MiningShovelParts adds the
 * wrong-start detector to the shared infractions prefab.
 */
using System.Collections.Generic;
using System.Globalization;
using AGXUnity;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        /// <summary>
        /// This name is the key of the registered infraction filter and is also passed to Pieces.
        /// </summary>
        public const string MiningShovel = "Hitachi_EX5500";

        static MotorVehiclePieceCollection MiningShovelPieces(System.Func<string, GameObject> prefab)
        {
            // Its free practice scores a wrong start
            Resources.Register(UserVehicleHelper.InfractionsFolder + MiningShovel, Infractions.Filter(InfractionId.ExcavatorWrongIgnition));
            // Pairs an action with the integer its module sends; the enum casts make, for example,
            // the eco action send Economy's value.
            BaseInputModule.InputToValue Value(int action, int value) => new BaseInputModule.InputToValue { actionId = action, value = value };
            return Pieces(prefab, MiningShovel, UserVehicleId.Hitachi_EX5500, MiningShovelPhysics, root =>
            {
                // Rig takes the input modules and returns a delegate, which is applied to the root
                // at once.
                Rig(new ExcavatorComponentInput(), new TracksComponentInput(), new ExcavatorLoaderInput(), new EmergencyStopInput(),
                    new HeavyLoadModeInput(), new IgnitionBlocketInput(),
                    new HydraulicRpmModeInput { modes = new List<BaseInputModule.InputToValue> { Value(RewiredActions.Machinery_EcoMode, (int)HydraulicRPMControl.Mode.Economy),
                        Value(RewiredActions.Machinery_PowerMode, (int)HydraulicRPMControl.Mode.Standard), Value(RewiredActions.Machinery_MaxPowerMode, (int)HydraulicRPMControl.Mode.Power) } },
                    new ExcavatorPriorityModesInput { modes = new List<BaseInputModule.InputToValue> { Value(RewiredActions.Machinery_SwingPriority, (int)ExcavatorPriorityModes.Mode.Swing),
                        Value(RewiredActions.Machinery_BoomPriority, (int)ExcavatorPriorityModes.Mode.Boom) } },
                    new BreakdownInput { breakdowns = new List<BaseInputModule.InputToValue> {
                        Value(RewiredActions.Breakdown_HighCoolingLiquidTemperature, (int)Id.HighCoolingLiquidTemperature),
                        Value(RewiredActions.Breakdown_LowMotorOilPreassure, (int)Id.LowMotorOilPreassure),
                        Value(RewiredActions.Breakdown_HighMotorOilTemperature, (int)Id.HighMotorOilTemperature),
                        Value(RewiredActions.Breakdown_MissingCoolingLiquidTemperatureFeedback, (int)Id.MissingCoolingLiquidTemperatureFeedback) } })(root);
                // The log reads interior components that MiningShovelPhysics adds.
                root.AddComponent<MiningShovelLog>();
            });
        }

        // The CAT 374's tracks and arm at the EX5500's size; its bucket opens; the cab's hydraulics controls
        static GameObject MiningShovelPhysics(GameObject go)
        {
            // The excavator's physics must exist first, because the Find calls below look up its
            // "Excavator" and "FakeVehicle" children; a missing child makes .gameObject throw.
            ExcavatorPhysics(go);
            var machine = go.transform.Find("Excavator").gameObject;
            // After this rename, nothing can find the machine under "Excavator" any more.
            machine.name = "MiningShovel";
            var fake = go.transform.Find("FakeVehicle").gameObject;
            // The chassis is the rigid body behind the physics interface; its mass becomes 518000
            // kg.
            var chassis = go.GetComponent<VehicleDynamics.AGX.AlgoryxInternalInterfaces>().AlgoryxPhysicsRigidbody.GetComponent<RigidBody>();
            chassis.MassProperties.Mass.UserValue = 518000f;
            var clam = Body(fake, "BucketClam");
            // The clam's hinge is limited to between 0 and 0.9; it pairs the clam with the
            // chassis, so the clam moves relative to the chassis.
            var clamHinge = Limited(fake, "BucketClamHinge", 0f, 0.9f);
            clamHinge.AttachmentPair.ReferenceObject = clam.gameObject;
            clamHinge.AttachmentPair.ConnectedObject = chassis.gameObject;
            var openable = machine.AddComponent<ExcavatorOpenableBucket>();
            // SetField writes by field name, so these strings must match the component's own
            // fields.
            SetField(openable, "OpeningHinge", clamHinge);
            SetField(openable, "frontBucket", clam.transform);
            machine.AddComponent<EmergencyStop>();
            machine.AddComponent<HeavyLoadMode>();
            machine.AddComponent<ExcavatorIgnitionFailureComponent>();
            machine.AddComponent<HydraulicRPMControlComponent>();
            machine.AddComponent<ExcavatorPriorityModesComponent>();
            machine.AddComponent<HydraulicsPrelubrication>();
            // These are the same four ids that the breakdown input sends, so each breakdown action
            // has a breakdown to trigger.
            machine.AddComponent<BaseBreakdownController>().breakdowns = new List<Breakdown>
                { new HighCoolingLiquidTemperature(), new LowMotorOilPreassure(), new HighMotorOilTemperature(), new MissingCoolingLiquidTemperatureFeedback() };
            return go;
        }

        // Its wrong start's detector, which no other machine has
        internal static void MiningShovelParts()
        {
            // It uses the same id as the filter registered in MiningShovelPieces, so the free
            // practice scores what this detector reports.
            Infractions.Detector<ExcavatorWrongIgnitionInfraction>(Resources.Load<GameObject>(Infractions.Prefab), InfractionId.ExcavatorWrongIgnition, Category.Security);
        }

        public class MiningShovelLog : Kinds.Log
        {
            /// <summary>
            /// Gets each reading from the vehicle's interior components and writes them as one log
            /// line per call.
            /// </summary>
            protected override void Describe(IVehicle vehicle)
            {
                var rpm = vehicle.GetInteriorComponent<IHydraulicRPMControl>();
                // Only the breakdowns whose isBrokenDown flag is set are listed; with none, the
                // brackets stay empty.
                var breakdowns = vehicle.GetInteriorComponent<BaseBreakdownController>();
                // StateLog.Angle takes a constraint, its controller, a format and a factor:
                // Rad2Deg turns the swing into degrees, and 1 leaves the boom cylinder in metres.
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Shovel at {0:F0} s: key {1}{2}, engine {3} {4:F0} rpm, emergency stop {5}, prelubricating {6}, wrong start {7}, accelerator {8:F2} {9}{10}, priority {11}, heavy load {12}, bucket open {13:F2}, swing{14}, boom{15}, breakdowns [{16}]",
                    Time.time, vehicle.GetInteriorComponent<IIgnitionController>().KeyStatus, vehicle.GetInteriorComponent<IIgnitionController>().IsBlocked ? " (blocked)" : "",
                    vehicle.GetInteriorComponent<IEngine>().IsWorking() ? "on" : "off", vehicle.GetInteriorComponent<IEngine>().Rpm(),
                    vehicle.GetInteriorComponent<IEmergencyStop>().Stopped ? "on" : "off", vehicle.GetInteriorComponent<IHydraulicsPrelubrication>().IsPrelubricating ? "yes" : "no",
                    vehicle.GetInteriorComponent<IExcavatorIgnitionFailure>().IsFailing ? "yes" : "no", rpm.GetAccelerator(), rpm.PowerMode, rpm.IsIdleModeActive ? ", idle" : "",
                    vehicle.GetInteriorComponent<IExcavatorPriorityModes>().PriorityMode, vehicle.GetInteriorComponent<IHeavyLoadMode>().IsActive ? "on" : "off",
                    vehicle.GetInteriorComponent<IExcavatorOpenableBucket>().FrontBucketPosition,
                    StateLog.Angle(vehicle, "Swing", Constraint.ControllerType.Primary, " {0:F0} deg", Mathf.Rad2Deg), StateLog.Angle(vehicle, "BoomCylinder", Constraint.ControllerType.Primary, " {0:F2} m", 1f),
                    string.Join(" ", breakdowns.breakdowns.FindAll(b => b.isBrokenDown).ConvertAll(b => b.Id.ToString()))));
            }
        }
    }
}
