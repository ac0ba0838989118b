/*
 * Tests for the training manager's exercise steps and editor pieces, each run against the exercise
 * in TrainingManager.xml. Every test passes its assertions to Run, which starts the Training
 * manager mode, steps half a second of frames and stops the mode afterwards. The checks read the
 * scene through the boot container and through Unity's object lookups. They cover placed assets
 * and their scripts, mounds and their terrains, circuit lines and their network reply, the item
 * and route creators, and a free-route pedestrian.
 */
using System.Linq;
using AGXUnity;
using AGXUnity.Utils;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Xunit;

// The training manager's steps, editor and installers, as the Training manager mode runs them on the
// exercise of data/TrainingManager/1.
public class TrainingManagerStepsAndEditorTests
{
    /// <summary>
    /// Config path shared by every test in the class, resolved under Unity's data folder.
    /// </summary>
    static readonly string Config = System.IO.Path.Combine(Application.dataPath, "TrainingManager.xml");

    /// <summary>
    /// Resolves a service from the boot context's container, which the running mode has filled.
    /// </summary>
    static T Scene<T>() => Host.Boot.Context.Container.Resolve<T>();

    /// <summary>
    /// Wraps a test body so the mode is always stopped, even when an assertion inside check throws.
    /// </summary>
    static void Run(System.Action check)
    {
        try
        {
            Host.TrainingManagerRun.Start(Config);
            // Half a second of frames gives the mode's steps time to place their objects before
            // check reads them.
            EngineLoop.Run(0.5f, Host.Program.FrameStep);
            check();
        }
        finally { Host.TrainingManagerRun.Stop(); }
    }

    [Fact]
    public void TheAGXAssetStepPlacesTheBodyLoadsItsScriptsAndReportsTheOneThatDoesNotParse()
    {
        Run(() =>
        {
            var tm = Scene<TrainingManagerSceneService>();
            var cone = tm.MojoManager.Context.GetSmartObject("BigCone");
            var body = cone.GetComponent<RigidBody>();
            // The AGX body's native position goes through ToHandedVector3 before being compared
            // with the Unity vector the exercise gave.
            Assert.Equal(new Vector3(6, 0, 20), body.Native.getPosition().ToHandedVector3());
            Assert.True(cone.HasMethod("Start"));
            Assert.False(cone.HasMethod("OnExit"));
            // Only OnExit failed to parse, so Start was still loaded and the failure is reported
            // by script name and file name.
            Assert.Contains("TM exercise parsing error in script OnExit of BigCone.\nScript file name: Broken.txt", tm.ParsingErrors);
            Assert.Equal("Pipeline", Assert.Single(tm.Ditches).ID);
            Assert.Equal(new Vector3(1, 2, 1), GameObject.Find("Pipeline").transform.localScale);
        });
    }

    [Fact]
    public void TheMoundStepGivesEachMoundItsOwnTerrainAndTurnsItsDeformableTerrainOn()
    {
        Run(() =>
        {
            var mound = GameObject.Find("Mound");
            Assert.Equal(new Vector3(10, 0, 40), mound.transform.position);
            // NotSame shows the mound got its own TerrainData instance rather than the shared
            // prefab asset.
            Assert.NotSame(Scene<ITrainingManagerSceneService>().Prefabs.SmallMoundTerrainData, mound.GetComponentInChildren<Terrain>().terrainData);
            Assert.True(mound.GetComponentInChildren<AGXUnity.Model.DeformableTerrain>().gameObject.activeInHierarchy);
        });
    }

    [Fact]
    public void TheCircuitLineStepDrawsTheLineAboveTheFloorAndSendsItToWhoAsks()
    {
        Run(() =>
        {
            // Single fails the test unless exactly one circuit line renderer exists.
            var line = Object.FindObjectsOfType<CircuitLineRenderer>().Single()._unityEngineLineRender;
            Assert.Equal(3, line.positionCount);
            // The third point keeps the exercise's x and z, with y lifted to 0.02.
            Assert.Equal(new Vector3(5, 0.02f, 25), line.GetPosition(2));
            Assert.Equal(0.3f, line.startWidth);

            var net = Host.Boot.Project.Resolve<INetworkMessageService>();
            CircuitLineNetMessage received = null;
            // The handler is registered before the request is sent, and the assertion reads
            // received right after the send, so the reply is expected to have arrived by then.
            var id = net.RegisterClientMessageHandler<CircuitLineNetMessage>(NetMessageType.PIECES_CIRCUITLINES_RESPONSE, m => received = (CircuitLineNetMessage)m);
            net.ClientSendMessageToServer(NetMessageType.PIECES_CIRCUITLINES_REQUEST);
            // Unregistering drops the handler, so a later reply does not write into this test's
            // closure.
            net.UnRegisterClientMessageHandler(id);
            Assert.Equal(new Color(1, 1, 0), Assert.Single(received.lines).lineColor);
        });
    }

    [Fact]
    public void TheItemCreatorRestoresTheExerciseAndAddsANewItemToIt()
    {
        Run(() =>
        {
            var restored = GameObject.Find("BigCone_PF_3");
            // The restored asset keeps id 3, the number also seen in its object name.
            Assert.Equal(3, restored.GetComponentInChildren<AssetController>().Id);
            // A pipeline asset gets the pipe-specific controller type, not the base
            // AssetController.
            Assert.IsType<PipeAssetController>(GameObject.Find("PipelineBasic_PF_TM_4").GetComponentInChildren<AssetController>());

            var creator = Object.FindObjectOfType<ItemCreatorManager>();
            var trigger = creator.CreateItem(creator.GetPrefab(TMItemType.Trigger), TMItemType.Trigger, new Vector3(3, 0, 3), Quaternion.identity);
            var exercise = Scene<ITrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise;
            Assert.Equal(new Vector3(3, 0, 3), Assert.Single(exercise.Triggers).Position);
            // The first trigger added to an empty Triggers list gets id 0.
            Assert.Equal(0, trigger.GetComponent<TriggerController>().Id);
            // Clearing the list removes the added trigger from the exercise held by the editor
            // service.
            exercise.Triggers.Clear();
        });
    }

    [Fact]
    public void TheRouteCreatorShowsTheExerciseRoutesAndTheFreeRoutesInstallerItsCharacters()
    {
        Run(() =>
        {
            var visor = GameObject.Find("RouteVisor_ToTheMound").GetComponent<LineRenderer>();
            // The third point of the ToTheMound route's visor line.
            Assert.Equal(new Vector3(10, 0, 35), visor.GetPosition(2));

            var routes = Object.FindObjectOfType<TellaDor.Services.TrainingManager.RouteCreatorManager>();
            routes.CreateTrafficRoute(new[] { VehicleFactory.TrafficVehicleInfo.Id.Dumper });
            // Creating a traffic route leaves the editor service pointing at this same manager
            // instance.
            Assert.Same(routes, Scene<ITrainingManagerEditorGlobalService>().TMRouteCreatorManager);

            var characters = Scene<FreeRoutesInstaller.FreeRouteSettings>().characterOptions;
            // Each characterOptions entry pairs a value with an AssetType in Item2, so vehicles
            // and pedestrians share one dictionary.
            Assert.Equal(AssetType.vehicle, characters["EmptyCaterpillar775"].Item2);
            Assert.Equal(AssetType.pedrestrian, characters["Workman"].Item2);
        });
    }

    [Fact]
    public void AFreeRoutePedestrianWalksWhereItsRouteTakesItWhileTheRoutePlays()
    {
        Run(() =>
        {
            var settings = Scene<FreeRoutesInstaller.FreeRouteSettings>();
            var workman = Object.Instantiate(settings.construsimPedestrian);
            // A character built on a fresh instance of the pedestrian prefab reports itself as a
            // pedestrian.
            var character = new FreeRouteCharacter(workman.transform, settings, Host.Boot.Project.Resolve<ICoroutineService>());
            Assert.True(character.isPedestrian);
            character.speed = new Vector3(0, 0, 2f);
            character.Move(new Vector3(1, 0, 4), false, true);
            Assert.Equal(new Vector3(1, 0, 4), workman.transform.position);
            // With the third argument true, the animator's Speed reads 5 after the move.
            Assert.Equal(5f, character.animator.GetFloat("Speed"));
            character.Move(new Vector3(1, 0, 5), false, false);
            // The same move with the third argument false sets Speed back to 0.
            Assert.Equal(0f, character.animator.GetFloat("Speed"));
        });
    }
}
