/*
 * Registers the circuit-line types for the current sim mode. Training manager mode gets the editor
 * manager, line controllers, edit and distance canvases, and node factory. Instructor and training
 * manager modes both get the line renderer factory. Instructor mode alone binds PICircuitLinesSync
 * NonLazy, so that component is built at startup and fetches the lines from the server. Prefabs
 * come from CircuitLineSettings, which CircuitLinesSettingsInstaller binds.
 */
using TellaDor.Services;
using Zenject;
using RouteCreator;
using UnityEngine;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.TrainingManager;


public class CircuitLinesInstaller : JALTALORMonoInstaller
{
    /// <summary>
    /// Resolved from the instance that CircuitLinesSettingsInstaller binds, so that installer must
    /// run in this container or a parent first.
    /// </summary>
    [Inject]
	private CircuitLineSettings _settings;

    [Inject]
    private IContextService context;

    /// <summary>
    /// The mode checks are separate ifs, so one mode can receive bindings from more than one block.
    /// </summary>
    public override void InstallBindings()
	{

        if (SimMode.IsTrainingManagerMode())
        {
            /// <summary>
            /// Circuit lines manager component
            /// </summary>
            Container.BindInterfacesAndSelfTo<TrainingManagerEditorCircuitLinesManager>()
                     .FromComponentInNewPrefabResource("Prefabs/tm_CircuitLineManager").AsSingle();

            /// <summary>
            /// Circuit line controller
            /// </summary>
            Container.BindFactory<Vector3, CircuitLineController, CircuitLineController.LineControllerFactory>();

            /// <summary>
            /// Edit circuit lines menu
            /// </summary>
            Container.BindFactory<EditCircuitLinesCanvas, EditCircuitLinesCanvas.EditCircuitLinesCanvasFactory>()
                .FromComponentInNewPrefab(_settings.editCircuitLinesCanvas);

            /// <summary>
            /// Distance to next node canvas
            /// </summary>
            Container.BindFactory<DistanceToNextNodeCanvas, DistanceToNextNodeCanvas.DistanceToNextNodeCanvasFactory>()
                .FromComponentInNewPrefab(_settings.distanceToNextNodeCanvas);


            /// <summary>
            /// Default nodes
            /// </summary>
            Container.BindFactory<Vector3, int, int, TmCircuitLineNode, TmCircuitLineNode.NodeFactory>()
                .FromComponentInNewPrefab(_settings.circuitLineNodePrefab).UnderTransformGroup("CircuitLineNodes");

        }

        context.GetVariableValue<bool>("ExerciseType");

        if (SimMode.IsInstructorMode() || SimMode.IsTrainingManagerMode())
        {
            /// <summary>
            /// Circuit line renderer
            /// </summary>
            Container.BindFactory<CircuitLineRenderer, CircuitLineRenderer.CircuitLineRendererFactory>()
                .FromComponentInNewPrefab(_settings.circuitLineRenderer).UnderTransformGroup("CircuitLineRenderers");

        }

        if (SimMode.IsInstructorMode())
        {
            // NonLazy builds the sync component as the container starts, even though nothing asks
            // for it, so its Construct runs and sends the request.
            Container.Bind<PICircuitLinesSync>().FromComponentInNewPrefab(_settings.piCircuitLineSyncPrefab).AsSingle().NonLazy();
        }
    }

    /// <summary>
    /// Serialized inside the CircuitLinesSettingsInstaller asset and edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class CircuitLineSettings
    {
        [Header("Prefabs")]
        public GameObject circuitLineRenderer;

        public Material TMModeMaterial;
        /// <summary>
        /// PICircuitLinesSync gives every line it draws this material before setting the line's
        /// colour.
        /// </summary>
        public Material SimModeMaterial;

        public GameObject circuitLineNodePrefab;
        public GameObject editCircuitLinesCanvas;
        public GameObject distanceToNextNodeCanvas;

        public GameObject piCircuitLineSyncPrefab;        

        [Header("Node UI settings")]
        public NodeUISettings nodeUISettings;

        [Header("Default line paramenters")]
        public float defaultLineWidth;
        [Tooltip("Line needs to be a bit above from the floor to be seen. This height above from floor is set here.")]
        public float lineHeightInSimMode;        
    }

}
