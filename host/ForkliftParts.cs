using System.Linq;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics.AGX;

namespace Host
{
    public static partial class Vehicles
    {
        // The forklift's detectors, by their codes: its ramps, its forks shifted, raised with the engine stopped or
        // moving under a load, and its overturn
        internal static void ForkliftDetectors(GameObject root)
        {
            Infractions.Detector<ClimbRampBackwardsInfraction>(root, (InfractionId)120, Category.Security);
            Infractions.Detector<DownRampForwardsInfraction>(root, (InfractionId)121, Category.Security);
            Infractions.Detector<DriveWithLifterShifted>(root, (InfractionId)122, Category.Security);
            Infractions.Detector<DrivingWithOverturnRiskInfraction>(root, (InfractionId)123, Category.Security);
            Infractions.Detector<EngineStopedWithElevatedForkInfraction>(root, (InfractionId)124, Category.Security);
            Infractions.Detector<ForkliftOperationWithCargoInfraction>(root, (InfractionId)125, Category.Security);
            // Tipped over past 30 degrees
            SetField(Infractions.Detector<OverturnInfraction>(root, (InfractionId)126, Category.Security), "inclinationForInfraction", 30f);
            // Its load damaged: a pallet's packages run into a prop (their CargoCollisionListenerAGX, the collisions' cargo plugin)
            var cargo = Infractions.Detector<AlgoryxCargoBrokenInfraction>(root, InfractionId.DamagedLoad, Category.Security, true);
            cargo.TagsToCheck = new System.Collections.Generic.List<AlgoryxCargoBrokenInfraction.TagInfractionId>();
            cargo.TimeToHigh = 0.1f;
            cargo.TimeToLowColdDownTime = 1f;
        }

        internal static readonly InfractionId[] ForkliftInfractions = Enumerable.Range(120, 7).Select(i => (InfractionId)i).ToArray();

        // The map of the forklift's physics to its model's parts: the chassis, the carriage and the wheels
        static void ForkliftVisualMap(GameObject machine, GameObject fake)
        {
            var map = machine.AddComponent<ForkliftPhysics2VisualMap>();
            map.ChasisParent = fake.transform.Find("Chassis");
            map.Wheels = new[] { "FrontLeftWheel", "FrontRightWheel", "RearLeftWheel", "RearRightWheel" }.Select(w => fake.transform.Find(w)).ToList();
        }
    }
}
