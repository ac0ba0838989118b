/*
 * Sets up a dumper's load cycles. Register gives the machine's physics prefab its cycle component
 * and a tagged box on its chassis. Install places the scene's load zone, the cycle log and the
 * spawn points. CycleLog then reads the cycle telemetry each frame and logs it only when it
 * changes. WorkflowStatusAction is a PlayMaker action that sets the workflow status as its state
 * is entered.
 */
using System.Globalization;
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.Services.WorkFlow;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace Host
{
    public static class Cycles
    {
        public static void Register()
        {
            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            // Register needs the prefab to have a "Dumper" child and a "FakeVehicle/Chassis"
            // child: Find returns null for a missing one, and the next call then throws.
            physics.transform.Find("Dumper").gameObject.AddComponent<DumperCycleComponent>();
            // The machine's box: 5 m wide, 4 m high, 9 m long
            var chassis = physics.transform.Find("FakeVehicle/Chassis").gameObject;
            chassis.tag = "Player";
            chassis.layer = LayerMask.NameToLayer("P_UserVehicle");
            chassis.AddComponent<BoxCollider>().size = new Vector3(5f, 4f, 9f);
        }

        public static void Install()
        {
            var zone = new GameObject("LoadZone");
            zone.transform.position = new Vector3(0f, 0f, 18f);
            // The box is centred on the zone, so it spans x from -5 to 5, y from -4 to 4 and z
            // from 8 to 28.
            var trigger = zone.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(10f, 8f, 20f);
            zone.AddComponent<UnloadZoneChecker>().loadZone = UnloadZoneChecker.LoadZone.LoadZone;
            // a point of interest that the minimap shows
            zone.AddComponent<TellaDor.HUD.Panels.Map.PointOfInterestDescriptor>().ItemInfo = new bl_MMItemInfo { Target = zone.transform };
            new GameObject("CycleLog").AddComponent<CycleLog>();
            // The scenery's spawn point, where the spawner places the machine at the start
            new GameObject("SpawnPoint").AddComponent<SpawnPointDescriptor>();
            // and a second, 30 m to its left, that the instructor's spawn buttons offer as well
            new GameObject("SpawnPoint2").AddComponent<SpawnPointDescriptor>().transform.position = new Vector3(-30f, 0f, 0f);
        }
    }

    public class WorkflowStatusAction : FsmStateAction
    {
        /// <summary>
        /// The field is filled only by injection, and OnEnter needs it set.
        /// </summary>
        [Inject] private WorkflowService _workflowService;
        public WorkflowStatus status;

        public override void OnEnter()
        {
            base.OnEnter();
            _workflowService.ChangeFlowStatus(status);
        }
    }

    public class CycleLog : MonoBehaviour
    {
        string last;

        void Update()
        {
            // The null-conditional makes a missing orchestrator count the same as one that is not
            // ready.
            if (Boot.Context == null || Boot.Context.Container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                return;
            // The training manager's scene has no telemetry
            var telemetry = Boot.Context.Container.TryResolve<ITelemetryService>();
            // A cycle number of 0 or less means no cycle has started, so nothing is logged.
            if (telemetry == null || !telemetry.TryGetValue(TelemetryId.CycleNum, out float number) || number <= 0f)
                return;
            // A shovel's cycle has no type (DeformableSurface.ShovelCycleLog)
            if (!telemetry.TryGetValue(TelemetryId.CycleType, out float type))
                return;
            // The return value is ignored, so a missing load reads as 0.
            telemetry.TryGetValue(TelemetryId.CyclePercentLoad, out float load);
            // For cycle 3, type 1 and load 85 the state reads "cycle 3, loaded subcycle, load 85
            // %". Any type other than 1 or 2 is printed as its number.
            string state = string.Format(CultureInfo.InvariantCulture, "cycle {0}, {1} subcycle, load {2} %", number,
                type == 1f ? "loaded" : type == 2f ? "unloaded" : type.ToString(CultureInfo.InvariantCulture), load);
            // Logging only on a change stops the same state repeating every frame.
            if (state == last)
                return;
            last = state;
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Cycle at {0:0.0} s: ", Time.time) + state);
        }
    }
}
