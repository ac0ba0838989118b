/*
Esta clase es clase padre de todos los Prefab de Crane TellaDor
y todos tienen GraphicPF de Visualizacion de Simu que heredan
de esta clase
*/
using UnityEngine;
namespace Tellador.DynamicObject.Descriptors {
	/// <summary>
	/// Base for the crane prefab descriptors. Each subclass names its prefab through PrefabName.
	/// </summary>
	public abstract class BaseCraneDynamicObjectDescriptor : MonoBehaviour
	{
		[SerializeField]
		private GameObject graphic_PF;
		/// <summary>
		/// Prefab names are matched as exact strings, so the spaces and the "Variant" suffix must
		/// stay.
		/// </summary>
		public const string Crane_Container = "Container_PF Variant";
		public const string Crane_DownloadZone = "DownloadZone2D_PF Variant";
		public const string Crane_PalletBricks = "PalletBricks_PF Variant";
		public const string Crane_SteelPlate = "SteelPlate_PF Variant";
		public const string Crane_ConcretePipe = "ConcretePipe_PF Variant";
		//Debe ser sobreescrito por los hijos
		public virtual string PrefabName { get { return string.Empty; } }
		public GameObject Graphic_PF { get { return graphic_PF; } set { graphic_PF = value; } }

		/// <summary>
		/// Hides the graphic when play starts. graphic_PF must be assigned in the inspector, or
		/// this throws.
		/// </summary>
		void Start ()
		{
			GraphicPFVisibility (false);
		}

		private void GraphicPFVisibility(bool activate)
		{
			Graphic_PF.SetActive (activate);
		}

	}
}
