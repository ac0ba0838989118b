/*
 * Switches which vehicle in a test scene the user drives. Pressing Space advances a shared index
 * that wraps around, and that index picks the one enabled input, the camera target, the optional
 * zenitCamera target and the one active bucket camera. The arrays are matched by position, so
 * element i of each belongs to the same vehicle. mockInput must be at least as long as
 * cameraTarget. Initialize activates every vehicle's parent object before the first selection is
 * applied.
 */
using UnityEngine;
using EdyCommonTools;
using VehiclePhysics;

namespace Mock
{
    public class TestSceneController : MonoBehaviour {

        [SerializeField] private Transform[] cameraTarget; 
        [SerializeField] private MockInput[] mockInput;              
        [SerializeField] private Transform[] bucketCamera;    
        [SerializeField] private RotationLookAt zenitCamera;        
        [SerializeField] private VPCameraController cameraController;     
        [SerializeField] private int targetIndex;
        
        private int numOfTargets;
        private int spawnPointIdx;

        private void Start()
        {
            Initialize();
        }

        private void Initialize()
        {
            targetIndex = 0;
            // Holds the last valid index, not a count: three targets give 2, and zero targets give
            // -1. At -1 activation is skipped, and UpdateInputs still runs but its loop runs zero
            // times.
            numOfTargets = cameraTarget.Length - 1;
          
            if (numOfTargets < 0)
            {
                Debug.LogError("TestSceneController: One target at least needed.");
            }
            else
            {
                ActivateAllElments();
                UpdateElements();
                Debug.Log("TestSceneController initiallized.");
            }
            
            UpdateInputs();
        }

        // Update is called once per frame
        void Update()
        {
            var goalTarget = Input.GetKeyDown(KeyCode.Space);
            if (goalTarget)
            {
                targetIndex++;
                // Wraps past the last index: with three targets, index 2 plus one is 3, which
                // exceeds 2 and resets to 0.
                if (targetIndex > numOfTargets)
                {
                    targetIndex = 0;
                }
                UpdateElements();
            }
        }

        /// <summary>
        ///  Updates elements for changed input
        /// </summary>
        private void UpdateElements()
        {
            for (int i = 0; i < mockInput.Length; i++)
            {
                // Disables every vehicle's input component except the selected one, so only that
                // component's Update keeps running.
                mockInput[i].enabled = i == targetIndex;
            }
            
            print("Active " + mockInput[targetIndex].transform.parent.gameObject);

            SetCameraTarget();
            UpdateInputs();
        }

        private void SetCameraTarget()
        {
            // Changing camera target            
            cameraController.target = cameraTarget[targetIndex];

            // Zenit camera is optionaly set
            if (zenitCamera != null)
            {
                zenitCamera.target = cameraTarget[targetIndex];
            }

            //Update bucket cameras
            if (bucketCamera.Length > 0)
            {
                for (int i = 0; i < bucketCamera.Length; i++)
                {
                    bucketCamera[i].gameObject.SetActive(i == targetIndex);
                }
            }
        }

        private void UpdateInputs()
        {
            for (int i = 0; i <= numOfTargets; i++)
            {
                mockInput[i].externalInputsEnabled = i == targetIndex;
            }

        }

        private void ActivateAllElments()
        {
            for (int i = 0; i <= numOfTargets; i++)
            {
                mockInput[i].transform.parent.gameObject.SetActive(true);
                    
            }
            
        }
    }
}
