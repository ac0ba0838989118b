using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The meshes of a machine's model: the main one gives the machine's size; the main renderers show its lights.
/// A model may come in skins (sets of materials for its main renderers): the one that it wears is its CurrentSkin.</summary>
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

    /// <summary>The skin that the model wears: its first, until another is put on.</summary>
    public Skin CurrentSkin => currentSkin ?? (skins.Count > 0 ? skins[0] : null);

    /// <summary>Puts on the skin of that id: its materials on the main renderers; an id that the model lacks changes nothing.</summary>
    public void SetSkinById(Skin.Id id)
    {
        Skin skin = skins.Find(s => s.id == id);
        if (skin == null)
        {
            return;
        }

        currentSkin = skin;
        foreach (Renderer renderer in MainMeshes ?? new Renderer[0])
        {
            if (renderer != null)
            {
                renderer.sharedMaterials = skin.materials;
            }
        }
    }
}
