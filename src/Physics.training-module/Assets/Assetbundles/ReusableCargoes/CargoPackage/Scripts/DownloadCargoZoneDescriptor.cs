/*
 * Describes a download zone by id, trigger collider, visual objects and highlight images. Awake
 * saves each highlight image's starting color. SetHightlightMaterial then switches each image
 * between its own in-trigger color and that saved default, and SetVisuals toggles all visual
 * objects together.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to describe a download cargo zone, with its refs and getters.
/// </summary>
public class DownloadCargoZoneDescriptor : MonoBehaviour
{
    [Header("Data")]
    [SerializeField]
    private int _id; // Unique identifier

    [Header("Refs")]
    [SerializeField]
    private Collider _downloadZoneCollider;

    [SerializeField]
    private GameObject[] _visuals;

    [SerializeField]
    private Image[] _highlightImages;

    /// <summary>
    /// Indexed in step with _highlightImages, so it needs at least as many entries.
    /// </summary>
    [SerializeField]
    private Color[] _highlightCargoInTriggerColors;

    private Color[] _highlightDefaultColors;

    public int ID
    {
        get { return _id; }
    }

    public Collider DownloadZoneCollider
    {
        get { return _downloadZoneCollider; }
    }

    public void SetHightlightMaterial(bool isInTrigger)
    {
        if (_highlightImages == null || _highlightImages.Length == 0)
            return;

        for (int i = 0; i < _highlightImages.Length; i++)
        {
            // Index i picks the matching entry in both color arrays.
            _highlightImages[i].color = isInTrigger ?
                _highlightCargoInTriggerColors[i] :
                _highlightDefaultColors[i];
        }
    }

    private void Awake()
    {
        if (_highlightImages == null || _highlightImages.Length == 0)
            return;

        // Defaults are captured only when images exist, which matches the early return in
        // SetHightlightMaterial.
        _highlightDefaultColors = new Color[_highlightImages.Length];
        for (int i = 0; i < _highlightImages.Length; i++)
        {
            Image image = _highlightImages[i];
            _highlightDefaultColors[i] = image.color;
        }
    }

    public void SetVisuals(bool isEnabled)
    {
        for (int i = 0; i < _visuals.Length; ++i)
        {
            _visuals[i].SetActive(isEnabled);
        }
    }
}
