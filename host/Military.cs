/*
 * Builds the two military vehicles, the LMV and the RG31, on the shared pickup drive, and sets up
 * their HUD screens and state log. The first MilitaryPieces yields each vehicle lazily. Its
 * overload builds the physics through VppPieces, adds the cab systems, then calls the vehicle's
 * ignition callback for its own input module, rebinds the key input and installs the input rig.
 * The callback gets the Root prefab loaded from Resources, the same object that receives the
 * ConfigurableInput. MilitaryParts registers the screens separately, and MilitaryLog reports
 * heating, differential locks, dashboard and breakdowns.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.HUD;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleFactory;
using TellaDor.Vehicles;
using VehiclePhysics;

namespace Host
{
    public static partial class Vehicles
    {
        /// <summary>
        /// nameof yields the enum member's name exactly as written, so the resource folders
        /// "Vehicles/&lt;name&gt;/..." must carry these same names.
        /// </summary>
        public const string Lmv = nameof(UserVehicleId.Vehículo_Táctico_Ligero_Multirrol_VTLM);
        public const string Rg31 = nameof(UserVehicleId.Vehículo_Blindado_Tipo_Pelotón_RG31);

        static IEnumerable<MotorVehiclePieceCollection> MilitaryPieces(System.Func<string, GameObject> prefab)
        {
            // Each yield builds its vehicle only when the enumeration reaches it; this callback
            // adds the ignition controller to the root and returns the input module that drives
            // it.
            yield return MilitaryPieces(prefab, Lmv, UserVehicleId.Vehículo_Táctico_Ligero_Multirrol_VTLM, 7000f, root =>
            {
                root.AddComponent<MilitaryLMVIgnitionControllerComponent>();
                return new MilitaryLMVIgnitionInput();
            });
            // The RG31's ignition input travels as an extra module, appended after the cockpit's
            // modules, because its callback's return slot is taken by the breakdown input.
            yield return MilitaryPieces(prefab, Rg31, UserVehicleId.Vehículo_Blindado_Tipo_Pelotón_RG31, 15000f, root =>
            {
                // The glass goes on the Model prefab, not the root, because ArmouredGlass sets
                // that model's VehicleMeshDescriptor.
                ArmouredGlass(Resources.Load<GameObject>("Vehicles/" + Rg31 + "/Model"));
                root.AddComponent<MilitaryRG31IgnitionControllerComponent>();
                // A shot on its armoured glass, which the instructor's button breaks
                root.GetComponent<BaseBreakdownController>().breakdowns.Add(new ShotOnArmored());
                return new BreakdownInput { breakdowns = new List<BaseInputModule.InputToValue> {
                    new BaseInputModule.InputToValue { actionId = RewiredActions.Breakdown_ShotOnArmored, value = (int)Id.ShotOnArmored } } };
            }, new MilitaryRg31IgnitionInput());
        }

        // The pickup's drive at the vehicle's mass, the cab's systems (heating, air conditioning, blackout, differential
        // locks, transfer box, tyre inflation) and its ignition's dashboard
        static MotorVehiclePieceCollection MilitaryPieces(System.Func<string, GameObject> prefab, string vehicle, int id, float mass,
            System.Func<GameObject, BaseInputModule> ignition, params BaseInputModule[] more)
        {
            // The mass is written after PickupPhysics runs, so 7000 kg for the LMV or 15000 kg for
            // the RG31 takes precedence over any mass PickupPhysics sets.
            var pieces = VppPieces(prefab, vehicle, id, go =>
            {
                PickupPhysics(go);
                go.GetComponent<Rigidbody>().mass = mass;
            }, root =>
            {
                root.AddComponent<ConfigurableMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                foreach (var system in new[] { typeof(Heating), typeof(AirConditioning), typeof(Blackout), typeof(DifferentialLock), typeof(TransferBox), typeof(TirePressureEmulatorComponent) })
                    root.AddComponent(system);
                root.AddComponent<MilitaryLog>();
            });
            var root = Resources.Load<GameObject>("Vehicles/" + vehicle + "/Root");
            // The ignition callback runs while this list is built, so its module follows the
            // heating and differential lock inputs; this order is the order stored in
            // inputModules.
            var modules = PickupCockpit(new HeatingInput(), new DifferentialLockInput(), ignition(root));
            // the key is the dashboard's switch and the start its ignition, as the ignitions' inputs and the cockpit's board name them
            var key = modules.OfType<VehicleKeyInput>().First();
            key.key1Button = RewiredActions.Vehicle_DashboardSwitch;
            key.key2Button = RewiredActions.Vehicle_Ignition;
            modules.AddRange(more);
            // The finished list, with any extra modules last, becomes the root's input rig in a
            // single assignment.
            SetField(root.AddComponent<ConfigurableInput>(), "inputModules", modules.ToArray());
            pieces.lightsPrefab = Lights(prefab, vehicle);
            // The infraction filter is registered under the vehicle's own name in the infractions
            // folder, built from NoLightsWhileDriving.
            Resources.Register(UserVehicleHelper.InfractionsFolder + vehicle, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return pieces;
        }

        // The armoured windshield of its model: its glass of the SMK glass shader
        static void ArmouredGlass(GameObject model)
        {
            var body = new GameObject("Body");
            body.transform.SetParent(model.transform, false);
            var mesh = body.AddComponent<SkinnedMeshRenderer>();
            // One material slot, named Glass, made from the shader looked up by its path; this
            // renderer then becomes the model's main skinned mesh.
            mesh.sharedMaterials = new[] { new Material(Shader.Find("CustomShaders/Vehicles/SMKGlass")) { name = "Glass" } };
            model.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh = mesh;
            // The windshield gets a separate child object for its WindshieldManager, apart from
            // the glass body.
            var windshield = new GameObject("Windshield");
            windshield.transform.SetParent(model.transform, false);
            windshield.AddComponent<WindshieldManager>();
        }

        // Their HUD screens: the LMV's panels of its systems, the RG31's keypad
        internal static void MilitaryParts()
        {
            // Each Panel call registers a pair of panel types under a name on the vehicle's
            // screen: the LMV gets eleven, the RG31 only its keypad.
            Kinds.Screen(Lmv, screen =>
            {
                Kinds.Panel<HDES_PI_LMVKeypadHw, HCOM_PI_LMVKeypadHw>(screen, "Keypad");
                Kinds.Panel<HDES_PI_LMVHeating, HCOM_PI_LMVHeating>(screen, "Heating");
                Kinds.Panel<HDES_GP_HeatingSlider, HCOM_PI_HeatingSlider>(screen, "HeatingSlider");
                Kinds.Panel<HDES_PI_LMVAirConditioning, HCOM_PI_LMVAirConditioning>(screen, "AirConditioning");
                Kinds.Panel<HDES_LMVAutomaticInflation, HCOM_PI_LMVAutomaticInflation>(screen, "AutomaticInflation");
                Kinds.Panel<HDES_PI_LMVDifferentialLock, HCOM_PI_LMVDifferentialLock>(screen, "LMVDifferentialLock");
                Kinds.Panel<HDES_PI_DifferentialLock, HCOM_PI_DifferentialLock>(screen, "DifferentialLock");
                Kinds.Panel<HDES_PI_LMVTransferBox, HCOM_PI_LMVTransferBox>(screen, "LMVTransferBox");
                Kinds.Panel<HDES_PI_TransferBox, HCOM_PI_TransferBox>(screen, "TransferBox");
                Kinds.Panel<HDES_LMVLights, HCOM_PI_LMVLights>(screen, "Lights");
                Kinds.Panel<HDES_LMVBreakdowns, HCOM_PI_LMVBreakdowns>(screen, "Breakdowns");
            });
            Kinds.Screen(Rg31, screen => Kinds.Panel<HDES_PI_RG31KeypadHw, HCOM_PI_RG31KeypadHw>(screen, "Keypad"));
        }

        /// <summary>
        /// Describe writes a single Debug.Log line per call from the vehicle's interior components.
        /// </summary>
        public class MilitaryLog : Kinds.Log
        {
            protected override void Describe(IVehicle vehicle)
            {
                var heating = vehicle.GetInteriorComponent<IHeating>();
                var locks = vehicle.GetInteriorComponent<IDifferentialLock>();
                var lmv = vehicle.GetInteriorComponent<MilitaryLMVIgnitionControllerComponent>();
                var rg31 = vehicle.GetInteriorComponent<MilitaryRG31IgnitionControllerComponent>();
                // The dashboard text depends on which ignition controller is found: the LMV's when
                // present, otherwise the RG31's fields are read.
                string dashboard = lmv != null
                    ? string.Format("TGC {0}, key {1}, indicators {2}, blink code {3}, heaters {4}", On(lmv.TgcEnabled), On(lmv.KeyActive), On(lmv.IndicatorsEnabled), On(lmv.BlinkCodeEnabled), On(lmv.HeatersBlinking))
                    : string.Format("batteries {0}/{1}, key {2}, battery light {3}, lamp test {4}, preheat {5}", On(rg31.Battery1Enabled), On(rg31.Battery2Enabled), On(rg31.KeyActive), On(rg31.BatteryChargeLight), On(rg31.EngineRedLight), On(rg31.SolenLight));
                // Invariant culture keeps a decimal point whatever the machine's locale: at
                // Time.time 83.6 and 12.34 km/h the line reads "at 84 s" and "speed 12.3 km/h".
                // The breakdowns part lists, space-separated, the Ids of those currently broken
                // down on this object's BaseBreakdownController, leaving empty brackets when none
                // are.
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Military {0} at {1:F0} s: {2}, engine {3}, speed {4:F1} km/h, heating mirrors {5} windshield {6} aux {7}, diff locks front {8}/{9} rear {10}/{11} long {12}/{13}, breakdowns [{14}]",
                    lmv != null ? "LMV" : "RG31", Time.time, dashboard, On(vehicle.GetInteriorComponent<IEngine>().IsWorking()),
                    vehicle.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), On(heating.MirrorHeating), On(heating.WindshieldHeating), On(heating.AuxHeating),
                    On(locks.ForwardLockInput), On(locks.FrontLockEngaged), On(locks.RearLockInput), On(locks.RearLockEngaged), On(locks.LongLockInput), On(locks.LongLockEngaged),
                    string.Join(" ", GetComponent<BaseBreakdownController>().breakdowns.FindAll(b => b.isBrokenDown).ConvertAll(b => b.Id.ToString()))));
            }

            static string On(bool on) => on ? "on" : "off";
        }
    }
}
