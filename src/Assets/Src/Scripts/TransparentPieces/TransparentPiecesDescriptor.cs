/*
 * Finds the material instances on a prefab's mesh renderers that come from a set of project
 * reference materials. Matching needs an equal shader and an instance name that starts with the
 * reference name.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransparentPiecesDescriptor : MonoBehaviour
{
	[Header("Prefab")]
	[Tooltip("Prefab's meshes that are going to fade to transparent")]
	[SerializeField] private List<MeshRenderer> _targetMeshes;

	[Header("Project")]
	[Tooltip("Reference of Project's materials that are going to fade to transparent")]
	[SerializeField] private List<Material> _referenceMaterials;

	private List<Material> _targetMaterials;
	/// <summary>
	/// The list is built on the first read and cached afterwards, so renderers or references
	/// changed later are not seen. Renderer.materials returns per-renderer material instances, and
	/// a material that matches several references is added once per match.
	/// </summary>
	public List<Material> TargetMaterials
	{
		get
		{
			if (_targetMaterials == null)
			{
				_targetMaterials = new List<Material>();
				foreach (MeshRenderer targetMesh in _targetMeshes)
				{
					foreach (Material targetMaterial in targetMesh.materials)
					{
						for (int i = 0; i < _referenceMaterials.Count; i++)
						{
							Material refMaterial = _referenceMaterials[i];
							if (IsInstanceOf(targetMaterial, refMaterial))
							{
								_targetMaterials.Add(targetMaterial);
							}
						}
					}
				}
				foreach (Material mat in _targetMaterials)
					Debug.Log("[TransparentPiecesDescriptor] TargetMaterials -> " + mat.name);
			}
			return _targetMaterials;
		}
	}

	private bool IsInstanceOf(Material targetMaterial, Material refMaterial)
	{
		if(targetMaterial == null || refMaterial == null)
			return false;
		
		if (targetMaterial.shader != refMaterial.shader)
		{
			return false;
		}
		// Instance names begin with the source name, so "Glass (Instance)" passes against "Glass".
		// An ordinal prefix test also accepts "GlassDark" against "Glass".
		if (!targetMaterial.name.StartsWith(refMaterial.name, System.StringComparison.Ordinal))
		{
			return false;
		}
		return true;
	}
}
