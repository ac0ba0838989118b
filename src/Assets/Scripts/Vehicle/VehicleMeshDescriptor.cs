/*
 * Holds a vehicle's renderers and its material sets; SetSkinById swaps the materials of every
 * non-null main renderer to the chosen skin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VehicleMeshDescriptor : MonoBehaviour
{
    [Serializable]
    public class Skin
    {
        public enum Id : short
        {
            Default
        }

        public Id id;
        public Material[] materials = new Material[0];
    }

    public Renderer[] MainMeshes;
    public SkinnedMeshRenderer mainSkinnedMesh;
    public List<Skin> skins = new List<Skin>();

    private Skin currentSkin;

    /// <summary>
    /// Before any skin is set, reports the first skin, or null when the list is empty.
    /// </summary>
    public Skin CurrentSkin => currentSkin ?? (skins.Count > 0 ? skins[0] : null);

    public void SetSkinById(Skin.Id id)
    {
        Skin skin = skins.Find(s => s.id == id);
        // An unknown id leaves the current skin and the materials as they were.
        if (skin == null)
        {
            return;
        }

        currentSkin = skin;
        foreach (Renderer renderer in MainMeshes ?? new Renderer[0])
        {
            if (renderer != null)
            {
                // Every renderer is given the same skin array as its shared materials.
                renderer.sharedMaterials = skin.materials;
            }
        }
    }
}
