/*
 * Shows and hides overlay screens, one prefab per SpecialScreenID from the database, parented
 * under this object's canvas. Initialize must run first, since ShowScreen uses the container to
 * inject new instances and numLogicScreens to offset positions. Each id has at most one live
 * instance, cached in showingScreens, so showing it again repositions and re-parameterises the
 * existing one.
 */
using Slash.Unity.DataBind.Core.Presentation;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using SeguridadVial.DynAdvert;

public class SpecialScreenManager : MonoBehaviour
{
    public SpecialScreenConfigurableSetting ConfigurableSetting { get; set; }
    public SpecialScreenDatabase ddbb;

    private DiContainer container;
    private bool multiDisplay;
    private int numLogicScreens;

    /// <summary>
    /// Holds the live instance per id; HideScreen and HideAll remove entries as they destroy them.
    /// </summary>
    private Dictionary<SpecialScreenID, GameObject> showingScreens = new Dictionary<SpecialScreenID, GameObject>();
    public void Initialize(DiContainer container, bool multiDisplay, int numLogicScreens)
    {
        this.container = container;
        this.multiDisplay = multiDisplay;
        this.numLogicScreens = numLogicScreens;
    }
    public void ShowScreen(SpecialScreenID id, float xPos, float yPos,float width, float height, params object[] optionals)
    {
        GameObject screen = GetOrInstantiate(id);
        // The canvas is shared, so every shown screen follows the display chosen by the latest
        // call.
        GetComponent<Canvas>().targetDisplay = multiDisplay ? ConfigurableSetting.targetDisplay : 0;
        RectTransform rectTransform = screen.GetComponent<RectTransform>();
        // On a single display, logical screens sit side by side: Screen.width 5760, 3 logic
        // screens and targetDisplay 2 give x = 3840 + xPos.
        SetSizeAndPosition(rectTransform, multiDisplay ? xPos : ConfigurableSetting.targetDisplay * Screen.width / numLogicScreens + xPos, yPos, width, height);
        SetParams(optionals, screen);
    }

    private GameObject GetOrInstantiate(SpecialScreenID id)
    {
        if (!showingScreens.ContainsKey(id))
        {
            showingScreens[id] = Instantiate(ddbb.GetScreen(id).screenGo);
            container.InjectGameObject(showingScreens[id]);
        }

        return showingScreens[id];
    }

    private void SetSizeAndPosition(RectTransform rectTransform, float xPos, float yPos, float width, float height)
    {
        rectTransform.SetParent(transform);
        // Both anchors at zero pin the screen to the canvas's lower-left corner, so positions are
        // measured from there.
        rectTransform.anchorMax = Vector2.zero;
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchoredPosition = new Vector3(xPos, yPos, 0);
        rectTransform.sizeDelta = new Vector2(width, height);
        rectTransform.localScale = Vector3.one;
    }

    private static void SetParams(object[] optionals, GameObject go)
    {
        // The search includes inactive children; screens without a SpecialScreen ignore the
        // optionals.
        SpecialScreen specialScreen = go.GetComponentInChildren<SpecialScreen>(true);
        if (specialScreen != null)
        {
            specialScreen.SetParams(optionals);
        }
    }

    public void HideScreen(SpecialScreenID id)
    {
        // Unknown or already hidden ids are ignored.
        if (!showingScreens.ContainsKey(id))
        {
            return;
        }
        Destroy(showingScreens[id].gameObject);
        showingScreens.Remove(id);
    }

    public void HideAll()
    {
        foreach (GameObject screen in showingScreens.Values)
        {
            Destroy(screen);
        }
        showingScreens.Clear();
    }
}
