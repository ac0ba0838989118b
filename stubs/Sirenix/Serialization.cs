// Stand-in for Odin Serializer (Sirenix.Serialization): the prefab serialization hooks of Unity objects whose fields
// Unity cannot serialize (interfaces, abstract or polymorphic arrays). The stand-in engine never writes objects out:
// it keeps every field in memory and Instantiate copies them, so there is nothing for Odin to carry in its data.
namespace Sirenix.Serialization
{
    /// <summary>What Odin stores of an object besides Unity's own serialization.</summary>
    [System.Serializable]
    public struct SerializationData
    {
    }

    /// <summary>A Unity object that keeps its Odin data so that prefab instances can take it over.</summary>
    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    public sealed class SerializationContext
    {
    }

    public static class UnitySerializationUtility
    {
        /// <summary>Writes the object's members that Unity cannot serialize into the data; in memory they stay on the object.</summary>
        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data, bool serializeUnityFields = false, SerializationContext context = null)
        {
            if (unityObject == null) throw new System.ArgumentNullException(nameof(unityObject));
        }

        /// <summary>Reads the object's members back from the data; in memory the object still holds them.</summary>
        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data)
        {
            if (unityObject == null) throw new System.ArgumentNullException(nameof(unityObject));
        }
    }
}
