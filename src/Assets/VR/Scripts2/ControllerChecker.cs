/*
 * Holds per-controller button flags, plus a finder that keeps a ControllerChecker on each child of
 * this object that has children of its own. CalibrableInGameObject reads the public combined
 * flags, using the PressedDown ones for its restore actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerChecker : MonoBehaviour
{
    private bool triggerLeftPressed;

    private bool triggerRightPressed;

    public bool triggerPressed;

    private bool touchpadLeftPressed;

    private bool touchpadRightPressed;

    public bool touchpadPressed;

    private bool appmenuLeftPressed;

    private bool appmenuRightPressed;

    public bool appmenuPressed;

    private bool xButtonPressed;

    private bool aButtonPressed;

    public bool AorXPressed;

    private bool yButtonPressed;

    private bool bButtonPressed;

    public bool BorYPressed;

    private bool appmenuLeftPressedDown;

    private bool appmenuRightPressedDown;

    public bool appmenuPressedDown;

    private bool xButtonPressedDown;

    private bool aButtonPressedDown;

    public bool AorXPressedDown;

}
internal class ControllerFinder : MonoBehaviour
{
    /// <summary>
    /// Every 0.3 seconds, adds the component to direct children that have children and removes it
    /// from childless ones.
    /// </summary>
    IEnumerator FindControllers()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            foreach (Transform transform in base.transform)
            {
                if (transform.childCount > 0 && transform.GetComponent<ControllerChecker>() == null)
                {
                    transform.gameObject.AddComponent<ControllerChecker>();
                }
                if (transform.childCount == 0 && transform.GetComponent<ControllerChecker>() != null)
                {
                    // Destroy takes effect at the end of the frame, so the component may still be
                    // found until then.
                    UnityEngine.Object.Destroy(transform.GetComponent<ControllerChecker>());
                }
            }
        }
    }

    /// <summary>
    /// The coroutine starts on enable and stops on disable, so polling resumes when the object is
    /// re-enabled.
    /// </summary>
    public void OnEnable()
    {
        StartCoroutine(FindControllers());
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }
}
