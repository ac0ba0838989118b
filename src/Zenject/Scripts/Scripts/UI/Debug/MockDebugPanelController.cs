/*
 * Owns the debug canvas. DoStart picks a path from the active scene name, and both paths end in
 * Init. Init shows the canvas and hands this controller to the driving panel. Close hides the
 * canvas again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mock
{
    public class MockDebugPanelController : MonoBehaviour
    {
        [HideInInspector]
        public bool showingPanels;

        [SerializeField]
        private MockDrivingPanelController drivingPanelController;

        [SerializeField]
        private GameObject canvasDebug;

        [HideInInspector]
        public CombustionEngineBase vehicle;

        private bool isInsideCore;

        public void DoStart()
        {
            // A scene whose name contains "test scene" counts as outside the core. There the
            // vehicle is taken from a scene-wide search before Init.
            isInsideCore = !SceneManager.GetActiveScene().name.Contains("test scene");
            
            if (!isInsideCore)
            {
                print("DebugPanelsController: Out of core");
                vehicle = FindObjectOfType<CombustionEngineBase>();

                print("Init debugPanelController");
                Init();
            }
            else
            {
                SetVehicleComponents();
            }
        }


        void SetVehicleComponents()
        {
            var userVehicleMotorcycle = FindObjectOfType<TellaDor.Vehicles.UserVehicleMotorcycle>();

            Init();
        }

        public void Init()
        {
            // showingPanels follows the canvas: set true here, cleared in Close.
            showingPanels = true;
            canvasDebug.SetActive(true);
            drivingPanelController.Init(this);
            Debug.Log("DebugPanelsController initialized");
        }

        public void Close()
        {
            showingPanels = false;
            canvasDebug.SetActive(false);
        }
    }
}
