// Stand-in for Odin Serializer (Sirenix.Serialization): the prefab serialization hooks of Unity objects whose fields
// Unity cannot serialize (interfaces, abstract or polymorphic arrays). The stand-in engine never writes objects out:
// it keeps every field in memory and Instantiate copies them, so there is nothing for Odin to carry in its data.
namespace Sirenix.Serialization
{
    [System.Serializable]
    public struct SerializationData
    {
    }

    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    public sealed class SerializationContext
    {
    }

    public static class UnitySerializationUtility
    {
        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data, bool serializeUnityFields = false, SerializationContext context = null)
        {
            if (unityObject == null) throw new System.ArgumentNullException(nameof(unityObject));
        }

        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data)
        {
            if (unityObject == null) throw new System.ArgumentNullException(nameof(unityObject));
        }
    }
}
