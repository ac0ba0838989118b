/*
 * Works out from a configuration file whether the host runs in debug mode, and in that mode builds
 * a test scene around the main vehicle. TestScene leaves a TestSceneSetup that polls each frame
 * until the vehicle service resolves and its main vehicle is ready. It then sets that machine up
 * once for mock joystick input and builds an inactive controller whose private fields are filled
 * before it is switched on. Log then reports the mock's inputs once a second.
 */
using EdyCommonTools;
using Mock;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehiclePhysics;

namespace Host
{
    public static class DebugMode
    {
        /// <summary>
        /// Debug is the case left over: it is true only when the configured modes are neither
        /// simulation, replay nor training manager.
        /// </summary>
        public static bool IsDebug(string configurationFile)
        {
            var modes = new ConfiguredSimulatorModes(new ConfigurationFromFile(configurationFile));
            return !modes.IsSimulationMode() && !modes.IsReplayMode() && !modes.IsTrainingManagerMode();
        }

        // The test scene's objects, once its machine is there
        public static void TestScene() => new GameObject("TestScene").AddComponent<TestSceneSetup>();

        public class TestSceneSetup : MonoBehaviour
        {
            void Update()
            {
                // This polls every frame because the boot context and the main vehicle may appear
                // later than this object; any missing piece just waits for the next frame.
                var vehicles = Boot.Context != null ? Boot.Context.Container.TryResolve<IVehicleService>() : null;
                if (vehicles == null || vehicles.MainVehicle == null || !vehicles.MainVehicle.IsReady)
                    return;
                // The component is disabled before the drivetrain check, so setup runs at most
                // once: a vehicle without a DumperDrivetrain gets nothing and is not tried again.
                enabled = false;
                var physics = ((Component)vehicles.MainVehicle.Dynamics).gameObject;
                var drive = physics.GetComponentInChildren<DumperDrivetrain>();
                if (drive == null)
                    return;
                // The test scene's machine has no cockpit: its mock joystick and its input manager drive it, and its
                // key is held in Drive, its drivetrain's ignition enabled
                vehicles.MainVehicle.GetComponentInVehicle<ConfigurableInput>().enabled = false;
                ((Component)vehicles.MainVehicle).gameObject.AddComponent<RemoveAllComponents>();
                physics.AddComponent<KeyInputTest>().keystate = IgnitionState.Drive;
                drive.IgnitionEnabled = true;
                var mock = drive.gameObject.AddComponent<MockDumperInput>();
                drive.gameObject.AddComponent<DumperInputManager>();

                // Its controller: the machine that the cameras follow and the mock that drives, changed with Space
                var controller = new GameObject("TestSceneController");
                // The object stays inactive so the components added to it do not wake or update
                // until their fields are set; activating it at the end starts them with everything
                // in place.
                controller.SetActive(false);
                var chassis = physics.transform.Find("FakeVehicle/Chassis");
                var bucketCamera = new GameObject("BucketCamera");
                // The bucket camera rides on the dump body when the model has one, and otherwise
                // on the chassis.
                bucketCamera.transform.SetParent(physics.transform.Find("FakeVehicle/DumpBody") ?? chassis, false);
                var testScene = controller.AddComponent<TestSceneController>();
                Vehicles.SetField(testScene, "cameraTarget", new[] { chassis });
                Vehicles.SetField(testScene, "mockInput", new MockInput[] { mock });
                Vehicles.SetField(testScene, "bucketCamera", new[] { bucketCamera.transform });
                Vehicles.SetField(testScene, "zenitCamera", new GameObject("ZenitCamera").AddComponent<RotationLookAt>());
                Vehicles.SetField(testScene, "cameraController", new GameObject("TestCamera").AddComponent<VPCameraController>());
                controller.AddComponent<Log>().mock = mock;
                Contacts.DebugBlock(Boot.Context.Container, chassis.GetComponent<AGXUnity.RigidBody>());
                controller.SetActive(true);
            }
        }

        // What the mock reads from the joystick, once a second
        public class Log : MonoBehaviour
        {
            public MockDumperInput mock;
            int second;

            void Update()
            {
                // A line is logged only once the whole second has moved on. With second at 2, a
                // frame at 3.4 s logs and sets it to 3, and frames before 4 s skip; the first line
                // comes at 1 s.
                if (Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Test scene at {0} s: mock joystick throttle {1:F2}, brake {2:F2}, steer {3:F2}, inputs {4}",
                    second, mock.Throttle, mock.FrontBrake, mock.Steer, mock.externalInputsEnabled ? "on" : "off"));
            }
        }
    }
}
