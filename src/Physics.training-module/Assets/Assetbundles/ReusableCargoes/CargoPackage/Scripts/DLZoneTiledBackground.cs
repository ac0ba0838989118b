/*
 * Gives the RawImage its own copy of the tiling material. Every frame it sets the texture scale to
 * the parent's world X and Z scale, so the texture repeats in step with the zone size, for example
 * (4, 2) for a parent scale of (4, 1, 2).
 */
using UnityEngine;
using UnityEngine.UI;

public class DLZoneTiledBackground : MonoBehaviour
{
    public Transform parent;
    public RawImage rawImage;
    public Material tilingMaterial;

    private Material _instanceMaterial;

    private void Awake()
    {
        _instanceMaterial = new Material(tilingMaterial);
        rawImage.material = _instanceMaterial;
    }

    private void Update()
    {
        UpdateTiling();
    }

    private void UpdateTiling()
    {
        _instanceMaterial.mainTextureScale = new Vector2(parent.lossyScale.x, parent.lossyScale.z);
    }
}
