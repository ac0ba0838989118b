using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mock
{
    public class DebugInfoManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefabDebugInfo;

        [SerializeField]
        private bool showAtStart = true;
        private bool allowed = true;

        private GameObject debugInfo;
        // Start is called before the first frame update
        void Start()
        {
            if(SceneManager.GetActiveScene().name.Contains("test_scene") && showAtStart)
            {
                // Invoke finds the method by its name string, so renaming ShowInfo breaks this
                // call without a compile error.
                Invoke("ShowInfo", 1f);
            }
        }

        // Update is called once per frame
        void Update()
        {
            bool isCtrlPressed = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            bool isShiftPressed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            bool isIPressed = Input.GetKey(KeyCode.I);

            if (isCtrlPressed && isShiftPressed && isIPressed)
            {
                // allowed works as a latch: it is cleared after one toggle and restored only once
                // the key combination is released. Holding the keys therefore toggles once, not
                // every frame.
                if (allowed)
                {
                    if (!debugInfo)
                    {
                        ShowInfo();
                    }
                    else
                    {
                        print("desactivo");
                        debugInfo.SetActive(!debugInfo.activeInHierarchy);
                    }

                    allowed = false;
                }
            }
            else
            {
                allowed = true;
            }
        }

        private void ShowInfo()
        {
            // The instance is parented under this object and kept, so later presses toggle it
            // instead of creating another.
            debugInfo = Instantiate(prefabDebugInfo, transform);
            debugInfo.SetActive(true);
        }
    }
}
