/*
 * Builds and drives the in-game minimap. InitializeInScene instantiates the minimap prefab as a
 * child of this service, reads the free-spawn flag from configuration, locates the relocation and
 * click-to-spawn components, wires their dependencies and raises OnServiceReady. SetMinimapConfig
 * must then receive the minimap panel descriptor: it hands the panel's UI pieces to LogicMinimap,
 * initialises it, registers icons for points of interest and the vehicles, and marks the map as
 * configured. EnableMiniMap shows or hides the map and its panel, and turns the "PI" input map off
 * while the map is shown, but only after configuration. OnExerciseEndInScene turns that input map
 * back on.
 */
using UnityEngine;
using minimap;
using Zenject;
using VehicleDynamics;
using TellaDor.Services.SceneryService;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.HUD.Panels.Map;

namespace TellaDor.Services
{
    public class MiniMapService : MonoService, IMiniMapService
    {
        private MinimapUserVehicleRelocation _minimapUserVehicleRelocation;

        public MinimapUserVehicleRelocation MinimapUserVehicleRelocation => _minimapUserVehicleRelocation;

        private MinimapSpawnUserOnClick _minimapSpawnUserOnClick;

        public MinimapSpawnUserOnClick MinimapSpawnUserOnClick => _minimapSpawnUserOnClick;

        [SerializeField]
        private GameObject _miniMapPrefab;
        [SerializeField]
        private bl_MMItemInfo _playerIcon;
        [SerializeField]
        private bl_MMItemInfo _instructorIcon;

        /// <summary>
        /// LogicMinimap component taken from the instantiated prefab in InitializeInScene, so it is
        /// null until then.
        /// </summary>
        private LogicMinimap _miniMapComponent;
        public LogicMinimap MiniMap => _miniMapComponent;
        private GameObject _minimap;

        [Inject]
        private IVehicleService _vehicleService;

        [Inject]
        private IGameObjectCreationService _gameObjectCreationService;

        [Inject]
        private IGUIService _guiService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private IInputMapService _inputMapService;

        [Inject]
        private ISceneryService _sceneryService;

        [Inject]
        private ITrafficService _trafficService;

        [Inject]
        private IVehicleSpawnerService _vehicleSpawnerService;

        #region Minimap Panel GUI Context

        private HDES_IG_MinimapPanel _minimapDescriptor;
        /// <summary>
        /// Set only at the end of SetMinimapConfig; until then EnableMiniMap leaves the map object,
        /// the panel and the input map untouched.
        /// </summary>
        private bool _miniMapConfigured;
        /// <summary>
        /// Read from the configuration value "Configuration_Minimap_FreeSpawn" in
        /// InitializeInScene.
        /// </summary>
        private bool _minimapFreeSpawnOnClick;

        /// <summary>
        /// Switches the map object, its panel and the "PI" input map together, then gates the two
        /// helper components on the same flag.
        /// </summary>
        public void EnableMiniMap(bool enabled)
        {
            if (_miniMapConfigured)
            {
                _minimap.SetActive(enabled);

                // Minimap GUI Context
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().alpha = (enabled) ? 1.0f : 0.0f;
                // A hidden panel neither takes input nor blocks raycasts, so UI underneath it
                // keeps working.
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().interactable = enabled;
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().blocksRaycasts = enabled;

                // The input map is disabled while the minimap is shown
                _inputMapService.SetMapEnabled( "PI", !enabled );
            }
            // Vehicle relocation only runs when a traffic service is present and the map is shown,
            // the same condition under which it is initialised.
            _minimapUserVehicleRelocation.enabled = _trafficService.IsNotNull() && enabled;
            // Click-to-spawn only runs when free spawn is configured and the map is shown.
            _minimapSpawnUserOnClick.enabled = _minimapFreeSpawnOnClick && enabled;
        }

        public void SetMinimapConfig( IHComponentDescriptor descriptor )
        {
            // Descriptors of any other type are ignored, which leaves the minimap unconfigured.
            if ( descriptor is HDES_IG_MinimapPanel )
            {
                _minimapDescriptor = descriptor as HDES_IG_MinimapPanel;
                
                _miniMapComponent.MMUIRoot = _minimapDescriptor.Background.GetComponent<RectTransform>();
                _miniMapComponent.MapCanvas = _minimapDescriptor.miniMapCanvas;
                _miniMapComponent.DragArea = _minimapDescriptor.DragArea.GetComponent<MinimapDragArea>();

                // Set minimap layers
                if ( _sceneryService.IsServiceReady )
                {
                    // If the scenery service is not ready yet, the camera keeps whatever culling
                    // mask the prefab has.
                    _miniMapComponent.MinimapCamera.cullingMask = ( int ) _configuration.GetSetting<MinimapSetting>().MinimapLayers;
                }

                // Init runs only after the UI root, canvas and drag area have been assigned above;
                // icons are created after Init.
                _miniMapComponent.Init();
                EnablePOIIcons();
                CreateIcons();
                
                _miniMapConfigured = true;
            }
        }

        #endregion

        #region MonoService

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        #endregion

        #region ISceneService

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {

            // When CheckInstance returns true, the failure event is raised with the network error
            // id and initialisation stops before anything is created.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, ErrorControl.ERR_MINIMAP_SERVICE_NETWORK_ID, 1, string.Format("Service {0} has been instanced twice", ServiceName));
                }
                return;
            }

            // Instantiating Prefab
            _minimap = _gameObjectCreationService.Create( _miniMapPrefab );

            // Parenting so it is pooled together with the other objects
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation( transform, _minimap.transform );

            // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace;
            // any other value throws and aborts initialisation.
            _minimapFreeSpawnOnClick = bool.Parse(_configuration.GetValue( "Configuration_Minimap_FreeSpawn" ));
            Debug.Log($"[MinimapService] _minimapFreeSpawnOnClick -> {_minimapFreeSpawnOnClick}");
            Debug.Log($"[MinimapService] _trafficService.IsNull() -> {_trafficService.IsNull()}");

            // Both components are searched in this service's hierarchy, which now includes the
            // minimap prefab because of the parenting above.
            _minimapUserVehicleRelocation = gameObject.GetComponentInChildren<MinimapUserVehicleRelocation>();
            _minimapSpawnUserOnClick = GetComponentInChildren<MinimapSpawnUserOnClick>();
            
            // _miniMapConfigured is still false at this point, so this call only switches the two
            // helper components off.
            EnableMiniMap(false);

            _miniMapComponent = _minimap.GetComponentInChildren<LogicMinimap>();
            // Places the minimap over the scenery centre on X and Z, at a fixed height of 20.
            _miniMapComponent.transform.position = new Vector3( _configuration.GetSetting<BasicScenerySetting>().SceneryCentre.x, 20, _configuration.GetSetting<BasicScenerySetting>().SceneryCentre.z );
            

            // Service dependecy injection
            if ( !_trafficService.IsNull() )
            {
               _minimapUserVehicleRelocation.Initialize( this, _trafficService, _vehicleSpawnerService, _guiService );
            }

            // Click-to-spawn is only initialised when free spawn is configured, matching the
            // condition used in EnableMiniMap.
            if ( _minimapFreeSpawnOnClick )
            {
                _minimapSpawnUserOnClick.Initialize( this, _vehicleSpawnerService, _guiService );
            }

            IsServiceReady = true;
            if ( OnServiceReady != null )
            {
                OnServiceReady( this );
            }
        }

        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
            // EnableMiniMap(true) disables this input map, so it is restored here in case the
            // exercise ends while the map is open.
            _inputMapService.SetMapEnabled( "PI", true );
            IsServiceReady = false;
        }

        #endregion

        /// <summary>
        /// The instructor icon follows the main vehicle's model. The player icon follows the remote
        /// vehicle's body when a PiecesParentDescriptor is present and its graphic transform
        /// otherwise. If there is no remote vehicle yet, the player icon waits for OnRemoteVehicle.
        /// </summary>
        private void CreateIcons()
        {
            _instructorIcon.Target = _vehicleService.MainVehicle.Model3D.transform;
            _miniMapComponent.CreateNewItem(_instructorIcon);

            if (_vehicleService.RemoteMotorVehicle != null)
            {
                PiecesParentDescriptor iconDescriptor = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform.GetComponent<PiecesParentDescriptor>();

                Transform theTransform = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform;
                if (iconDescriptor != null)
                {
                    _playerIcon.Target = iconDescriptor.body.transform;
                }
                else
                {
                    _playerIcon.Target = theTransform;
                }

                _miniMapComponent.CreateNewItem(_playerIcon);
            }
            else
            {
                _vehicleService.OnRemoteVehicle += OnVehicleReady;
            }


        }

        private void EnablePOIIcons()
        {
            // Only objects that are active when the map is configured get icons; points of
            // interest created later are not added.
            var icons = FindObjectsOfType<PointOfInterestDescriptor>();
            foreach (PointOfInterestDescriptor icon in icons)
            {
                _miniMapComponent.CreateNewItem(icon.ItemInfo);
            }
        }

        /// <summary>
        /// Unsubscribes first so the player icon is created only once. Its fallback target is
        /// RemoteMotorVehicle.Transform rather than the graphic vehicle's transform used in
        /// CreateIcons.
        /// </summary>
        private void OnVehicleReady()
        {
            _vehicleService.OnRemoteVehicle -= OnVehicleReady;
            
            PiecesParentDescriptor iconDescriptor = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform.GetComponent<PiecesParentDescriptor>();
            
            Transform theTransform = _vehicleService.RemoteMotorVehicle.Transform;
            if (iconDescriptor != null)
            {
                _playerIcon.Target = iconDescriptor.body.transform;
            }
            else
            {
                _playerIcon.Target = theTransform;
            }

            _miniMapComponent.CreateNewItem(_playerIcon);
        }

    }

}
