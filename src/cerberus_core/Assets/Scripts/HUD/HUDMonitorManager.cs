/*
 * Holds the XML root for parameter descriptors (three BaseParam arrays), a HUD parameter value
 * with literal and description text, and HUDTools, a set of static GameObject helpers. The helpers
 * create children under a parent with a reset local transform and the parent's layer. They destroy
 * objects with Object.Destroy in play mode and DestroyImmediate otherwise. They also switch
 * objects on and off, with an optional recursive activation of children.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
	// ponemos un XmlRootAttribute en esta clase porque esta es la que vamos a leer desde el fichero
    [System.Xml.Serialization.XmlRoot("DescriptorsToHandler")]
    public class DescriptorsToHandler
    {
        /// <summary>
        /// Each array comes from its own wrapper element (common, simulation, pi), with one Param
        /// element per entry.
        /// </summary>
        [XmlArray("common")]
        [XmlArrayItem("Param")]
        public BaseParam[] Common;

        [XmlArray("simulation")]
        [XmlArrayItem("Param")]
        public BaseParam[] Simulation;

        [XmlArray("pi")]
        [XmlArrayItem("Param")]
        public BaseParam[] Pi;

		/// <summary>
		/// The arrays are formatted with their default ToString, which prints the array type rather
		/// than each parameter.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[DescriptorsToHandler: Common={0}, Simulation={1}, Pi={2}]", 
				Common, 
				Simulation,
				Pi);
		}
    }

    [System.Serializable]
    public class HUDParameterValue : BasicParameterValue
    {
        public string literal;
        public string description;

        /// <summary>
        /// Backing store for the value override; reads and writes of value go only through this
        /// field.
        /// </summary>
        protected string m_value;

        public override string value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public HUDParameterValue(int bId, string value) : base(bId, value) { }

        public HUDParameterValue(int bId, string literal, string description, string value) : base(bId, value) 
        {
            this.literal = literal;
            this.description = description;
        }
    }

    public static class HUDTools
    {
        /// <summary>
        /// Forwards with undo set to true.
        /// </summary>
        public static GameObject AddChild(GameObject parent)
        {
            return AddChild(parent, true);
        }

        /// <summary>
        /// Creates an empty GameObject. With a non-null parent, it is parented without keeping its
        /// world pose, its local position, rotation and scale are reset to identity, and it takes
        /// the parent's layer. With a null parent, it stays at the scene root.
        /// </summary>
        public static GameObject AddChild(GameObject parent, bool undo)
        {
            GameObject go = new GameObject();

            if (parent != null)
            {
                Transform t = go.transform;
                t.SetParent(parent.transform, false);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        // instantiate prefab
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            // Same placement rules as the empty-child overload, applied to a prefab instance; with
            // a null parent, the instance keeps the prefab's transform.
            GameObject go = Object.Instantiate(prefab) as GameObject;

            // Only continue if the object was actually created successfully
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                t.SetParent(parent.transform, false);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        // usado para saber si el componente está activo o no
		[System.Diagnostics.DebuggerHidden]
		[System.Diagnostics.DebuggerStepThrough]
		public static bool GetActive(Behaviour mb) 
		{
			// The (bool) cast uses Unity's object conversion, which is false for null or destroyed
			// objects, so the check stops before it reads enabled or gameObject.
			return (bool)mb && mb.enabled && mb.gameObject.activeInHierarchy;
		}
		[System.Diagnostics.DebuggerHidden]
		[System.Diagnostics.DebuggerStepThrough]
		public static bool GetActive(GameObject go)
		{
			return (bool)go && go.activeInHierarchy;
		}
		[System.Diagnostics.DebuggerHidden]
		[System.Diagnostics.DebuggerStepThrough]
		public static void SetActiveSelf(GameObject go, bool state)
		{
			// No null check here, unlike the GetActive helpers; callers must pass a live
			// GameObject.
			go.SetActive(state);
		}

        /// <summary>
        /// A Transform or GameObject argument destroys the whole GameObject. In play mode it is
        /// first detached, because Object.Destroy only runs at the end of the frame and detaching
        /// removes it from the parent's hierarchy at once. Outside play mode DestroyImmediate is
        /// used. Any other object is destroyed directly by the same play-mode rule.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                if (obj is Transform)
                {
                    Transform t = (obj as Transform);
                    GameObject go = t.gameObject;
                    if (Application.isPlaying)
                    {
                        t.SetParent(null, false);
                        Object.Destroy(go);
                    }
                    else Object.DestroyImmediate(go);
                }
                else if (obj is GameObject)
                {
                    GameObject go = (obj as GameObject);
                    Transform t = go.transform;
                    if (Application.isPlaying)
                    {
                        t.SetParent(null, false);
                        Object.Destroy(go);
                    }
                    else Object.DestroyImmediate(go);
                }
                else
                {
                    if (Application.isPlaying) Object.Destroy(obj);
                    else Object.DestroyImmediate(obj);
                }
            }
        }

        /// <summary>
        /// Always takes child 0 until none remain. This works only because every pass removes that
        /// child at once, by SetParent(null) in play mode or by DestroyImmediate; a deferred
        /// Destroy without the detach would leave childCount unchanged and the loop would never
        /// end.
        /// </summary>
        public static void DestroyChildren(Transform t)
        {
            var isPlaying = Application.isPlaying;
            while (t.childCount != 0)
            {
                var child = t.GetChild(0);
                if (isPlaying)
                {
                    child.SetParent(null, false);
                    Object.Destroy(child.gameObject);
                }
                else Object.DestroyImmediate(child.gameObject);
            }
        }

        /// <summary>
        /// Chooses by Application.isEditor, not isPlaying, so inside the editor it destroys
        /// immediately even during play mode.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                if (Application.isEditor) Object.DestroyImmediate(obj);
                else Object.Destroy(obj);
            }
        }

        static void Deactivate(Transform t)
        {
			SetActiveSelf(t.gameObject, false);
        }

        public static void SetActive(GameObject go, bool state)
        {
            SetActive(go, state, true);
        }

        /// <summary>
        /// A false state only clears activeSelf on go, and its children keep their own flags; a
        /// true state goes through Activate with the given compatibility mode.
        /// </summary>
        public static void SetActive(GameObject go, bool state, bool compatibilityMode)
        {
            if (go)
            {
                if (state)
                {
                    Activate(go.transform, compatibilityMode);
                }
                else
                {
                    Deactivate(go.transform);
                }
            }
        }

        private static void Activate(Transform t)
        {
            Activate(t, false);
        }

        /// <summary>
        /// With compatibility mode on, after activating t: if any direct child is already
        /// activeSelf, it stops; otherwise it activates every child by the same rule, recursively.
        /// Example: a parent whose three children are all inactive gets all three activated, and
        /// each of them repeats the check on its own children.
        /// </summary>
        private static void Activate(Transform t, bool compatibilityMode)
        {
			SetActiveSelf(t.gameObject, true);

            if (compatibilityMode)
            {
                // Prior to NGUI 2.7.0 switching to active only worked if there was already something active in the object
                for (int i = 0, imax = t.childCount; i < imax; ++i)
                {
                    if (t.GetChild(i).gameObject.activeSelf)
                    {
                        return;
                    }
                }

                for (int i = 0, imax = t.childCount; i < imax; ++i)
                {
                    Activate(t.GetChild(i), true);
                }
            }
        }
    }
}
