using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;

namespace Host
{
    public static partial class Vehicles
    {
        // The dumper's breakdowns with the instructor's buttons that inject them: the lights' and brakes' (the run of
        // data/Drive.txt), the brakes' temperatures, the engine's and transmission's, the battery's, the oil pressures'
        // and the unknown fault, which its panel shows
        static readonly (Breakdown breakdown, int button)[] DumperFailures =
        {
            (new LightsFailure(), RewiredActions.Breakdown_Break_Lights),
            (new LowBrakeOilPressureDumper(), RewiredActions.Breakdown_Break_Brakes),
            (new HighBrakeTemperatureDumper(), RewiredActions.Breakdown_HighBrakeTempDumper),
            (new MediumBrakeTemperatureDumper(), RewiredActions.Breakdown_MidBrakeTempDumper),
            (new LowBrakeTemperatureDumper(), RewiredActions.Breakdown_LowBrakeTempDumper),
            (new HighEngineTemperatureDumper(), RewiredActions.Breakdown_HighEngineTemperatureDumper),
            (new HighTransmissionTemperatureDumper(), RewiredActions.Breakdown_HighTransmissionTemperatureDumper),
            (new LowBatteryDumper(), RewiredActions.Breakdown_LowBatteryDumper),
            (new LowSteeringOilPressureDumper(), RewiredActions.Breakdown_LowSteeringOilPressureDumper),
            (new LowTransmissionOilPressureDumper(), RewiredActions.Breakdown_LowTransmissionOilPressureDumper),
            (new LowEngineOilPressureDumper(), RewiredActions.Breakdown_LowEngineOilPressureDumper),
            (new UnknownFaultDumper(), RewiredActions.Breakdown_UnknownFaultDumper),
        };

        static void DumperBreakdowns(GameObject go, GameObject dumper, DumperBrakesParametersScriptableObject brakesParameters)
        {
            foreach (var (breakdown, _) in DumperFailures)
                if (breakdown is HighBrakeTemperatureDumper || breakdown is MediumBrakeTemperatureDumper || breakdown is LowBrakeTemperatureDumper)
                    SetField(breakdown, "brakesParameters", brakesParameters);
            dumper.AddComponent<BaseBreakdownController>().breakdowns = DumperFailures.Select(f => f.breakdown).ToList();
            // The engine's smoke, which its overheating lets out: a prefab beside the machine's pieces
            var smoke = new GameObject("OverheatSmoke");
            smoke.transform.SetParent(go.transform.parent, false);
            smoke.AddComponent<ParticleSystem>();
            go.AddComponent<OverHeatSmokeDescriptor>().smokePrefab = smoke;
        }

        // The sand mounds that show a body's load, one a load step (the dumper's LoadHandler: the load's sync sets them on a
        // station that does not drive the dumper, the replay records which one shows)
        internal static GameObject[] SandMounds(Transform body, int steps) => Enumerable.Range(0, steps).Select(i =>
        {
            var mound = new GameObject("SandMound" + i);
            mound.transform.SetParent(body, false);
            mound.SetActive(false);
            return mound;
        }).ToArray();

        static BreakdownInput DumperBreakdownInput() => new BreakdownInput
        {
            breakdowns = DumperFailures.Select(f => new BaseInputModule.InputToValue { actionId = f.button, value = (int)f.breakdown.Id }).ToList()
        };

        // The dumper's detectors, by their codes: its brakes' temperatures, its dump body and its brakes downhill
        internal static void DumperDetectors(GameObject root)
        {
            var high = Infractions.Detector<HighBrakeTemperatureDrivingInfraction>(root, InfractionId.HighBrakeTemperatureDriving, Category.Security);
            high.secondsToFireInfraction = 2;
            high.speedInMetersPerSec = 1f;
            Infractions.Detector<BrakesTemperatureT1ExceedDumperInfraction>(root, (InfractionId)100, Category.Efficiency);
            Infractions.Detector<BrakesTemperatureT2ExceedDumperInfraction>(root, (InfractionId)101, Category.Security);
            Infractions.Detector<DownhillWithoutArcAndRetarderDumperInfraction>(root, (InfractionId)102, Category.Security);
            Infractions.Detector<DrivingWithHopperInBlockingModeDumperInfraction>(root, (InfractionId)103, Category.Security);
            Infractions.Detector<DrivingWithHopperNotFullyLoweredDumperInfraction>(root, (InfractionId)104, Category.Security);
            Infractions.Detector<DrivingWithLoadBrakeOnDumperInfraction>(root, (InfractionId)105, Category.Efficiency);
            Infractions.Detector<FrontBrakesActiveInDownhillDumperInfraction>(root, (InfractionId)106, Category.Efficiency);
            Infractions.Detector<HavingGearHigherInDownhillDumperInfraction>(root, (InfractionId)107, Category.Security);
            Infractions.Detector<MovingDumpWithHighRpmInfraction>(root, (InfractionId)108, Category.Efficiency);
            Infractions.Detector<ParkWithBucketRaisedInfraction>(root, (InfractionId)109, Category.Security);
            Infractions.Detector<PressingServiceBrakeAboveDumperInfraction>(root, (InfractionId)110, Category.Efficiency);
            Infractions.Detector<RetarderInfraction>(root, (InfractionId)111, Category.Efficiency);
            Infractions.Detector<ServiceBrakeActiveInDownhillDumperInfraction>(root, (InfractionId)112, Category.Efficiency);
            Infractions.Detector<SpeedHigherInDownhillDumperInfraction>(root, (InfractionId)113, Category.Security);
            Infractions.Detector<SpeedHigherThan40KMHInDownhillInfraction>(root, (InfractionId)114, Category.Security);
        }

        // The brakes' exercise (the dumper's number 2) starts on a 10 % downhill: the scene's spawn point pitched 5.7 deg
        // forward, which the spawner gives the machine
        public class Ramp : MonoBehaviour
        {
            void Start() => GameObject.Find("SpawnPoint").transform.rotation = Quaternion.Euler(Mathf.Atan(0.1f) * Mathf.Rad2Deg, 0f, 0f);
        }

        internal static readonly InfractionId[] DumperInfractions =
            new[] { InfractionId.HighBrakeTemperatureDriving }.Concat(Enumerable.Range(100, 15).Select(i => (InfractionId)i)).ToArray();
    }
}
