/*
 * Takes its module list from a serialized array instead of field reflection. The object is stored
 * through Odin serialization, so the array can hold different BaseInputModule subclasses.
 */
namespace VehicleDynamics.Input
{
	using Sirenix.OdinInspector;
	using Sirenix.Serialization;
	using UnityEngine;
	using Utilities;

	public class ConfigurableInput : BaseInput, ISerializationCallbackReceiver, ISupportsPrefabSerialization
	{
		[SerializeField]
		BaseInputModule[] inputModules;

		[SerializeField][HideInInspector]
		private SerializationData serializationData;

		protected override BaseInputModule[] GetInputModules()
		{
			// Unlike the base version, the array is returned as is, so modules are not filtered by
			// their enabled flag.
			return inputModules;
		}

		SerializationData ISupportsPrefabSerialization.SerializationData { get { return serializationData; } set { serializationData = value; } }

		public void OnBeforeSerialize()
		{
			// Unity calls these callbacks around serialization, and they hand the object to Odin,
			// which keeps its data in serializationData.
			UnitySerializationUtility.SerializeUnityObject( this, ref this.serializationData, false, null );
		}

		public void OnAfterDeserialize()
		{
			UnitySerializationUtility.DeserializeUnityObject( this, ref this.serializationData );
		}
	}
}
