/*
 * Swaps the shape material of any geometry that touches this listener's rigid body, and swaps it
 * back when the geometry separates. Initialize converts the inspector MaterialPair list into
 * native agx material pairs and drops incomplete entries. The enter and exit callbacks pick the
 * geometry on the other side of the contact and start SwapMaterial. SwapMaterial updates the list
 * of registered geometry indices and calls PerformSwap. PerformSwap matches the geometry's current
 * material against each pair: from-to on impact, to-from on separation.
 */
using UnityEngine;
using System.Collections.Generic;
using AGXUnity;
using agxCollide;
using agx;

using System.Collections;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Cargo;
using Zenject;
using Geometry = agxCollide.Geometry;

namespace VehicleDynamics.AGX
{
    public class MaterialSwapListenerAGX : BaseAlgoryxImpactListener
    {
        public bool showDetailedDebugLog = false;
        
        /// <summary>
        /// Indices of geometries swapped on impact. Each impact swap appends one entry, so an index
        /// can appear more than once, and each separation removes one occurrence.
        /// </summary>
        List<uint> _geometriesRegistered = new List<uint>();
        List<NativeMaterialPair> _nativeMaterialPairs = new List<NativeMaterialPair>();
        private long _id = 0;


        public List<MaterialPair> materialPairs;
        
        /// <summary>
        /// The native id is read once and cached. A cached 0 counts as not yet read, so a body
        /// whose id is 0 is queried on every access.
        /// </summary>
        public long RigidBodyId
        {
            get
            {
                if(_id == 0)
                {
                    _id = Rigidbody.Native.getId();
                }
                return _id;
            }
        }

        protected override bool Initialize()
        {
            // Pairs with a missing Unity material, or whose native material cannot be created, are
            // skipped. The skip is only logged when detailed logging is on.
            foreach (var materialPair in materialPairs)
            {
                if (materialPair.fromMaterial == null || materialPair.toMaterial == null)
                {
                    if (showDetailedDebugLog)
                    {
                        Debug.LogWarning($"Some materials in the Material Swap sensor {GameObject.name} are not set");
                    }
                    continue;
                }
                
                NativeMaterialPair nativeMaterialPair = new NativeMaterialPair();
                // GetInitialized makes sure the ShapeMaterial has created its native agx material
                // before Native is read.
                nativeMaterialPair.fromMaterial = materialPair.fromMaterial.GetInitialized<ShapeMaterial>().Native;
                nativeMaterialPair.toMaterial = materialPair.toMaterial.GetInitialized<ShapeMaterial>().Native;

                if (nativeMaterialPair.fromMaterial == null || nativeMaterialPair.toMaterial == null)
                {
                    if (showDetailedDebugLog)
                    {
                        Debug.LogWarning($"Some native materials in the Material Swap sensor {GameObject.name} cannot be initialized.");
                    }
                    continue;
                }
                
                _nativeMaterialPairs.Add(nativeMaterialPair);
            }
            return base.Initialize();
        }

        protected override agxSDK.ContactEventListener.KeepContactPolicy DoEnterPolicy(
            double t,
            GameObject go1,
            GameObject go2,
            GeometryContact contact,
            Tags[] tags
        )
        {

            GeometryPair pair = contact.getGeometryPair();
            // Picks the geometry that is not ours: if body 0 is this listener's body, the second
            // geometry is swapped; otherwise, if body 1 is ours, the first. A contact matching
            // neither body swaps nothing.
            if (contact.rigidBody(0).getId() == RigidBodyId)
            {
                StartCoroutine(SwapMaterial(pair.second, true));
            }
            else if (contact.rigidBody(1).getId() == RigidBodyId)
            {
                StartCoroutine(SwapMaterial(pair.first, true));
            }
            // The geometry pair goes back to its pool after the geometry has been handed to
            // SwapMaterial.
            pair.ReturnToPool();

            return base.DoEnterPolicy(t, go1, go2, contact, tags);
        }

        /// <summary>
        /// Separation mirrors the enter logic, but identifies our side through each geometry's
        /// rigid body and passes isImpact false so the swap runs in reverse.
        /// </summary>
        protected override bool DoExitPolicy(double t, GameObject go1, GameObject go2, GeometryPair geomPair)
        {
            if (geomPair.first.getRigidBody().getId() == RigidBodyId)
            {
                StartCoroutine(SwapMaterial(geomPair.second, false));
            }
            else if (geomPair.second.getRigidBody().getId() == RigidBodyId)
            {
                StartCoroutine(SwapMaterial(geomPair.first, false));
            }
            geomPair.ReturnToPool();

            return base.DoExitPolicy(t, go1, go2, geomPair);
        }

        /**
         * Change the material of the colliding geometry
         */
        IEnumerator SwapMaterial(Geometry colliderGeo, bool isImpact)
        {
            if (showDetailedDebugLog)
            {
                string rbName = colliderGeo.getName();
                Debug.Log($"MaterialSwapListener {(isImpact ? "Impact: " : "Separation: ")}{gameObject.name} <> {rbName}");
            }


            // The geometry index is the key for the registration list.
            uint geoId = colliderGeo.getIndex();
            int index = _geometriesRegistered.IndexOf(geoId);

            // For an already registered geometry, an impact waits one frame before swapping, while
            // a separation removes one registration entry before swapping back.
            if(index > -1)
            {
                if (isImpact)
                {
                    yield return null;
                }
                else
                {
                    _geometriesRegistered.RemoveAt(index);
                    if (showDetailedDebugLog)
                    {
                        Debug.Log("Last piece of this rigid body. Removed from the sensor list. Geos registered count: " + _geometriesRegistered.Count);
                    }
                }
            }

            PerformSwap(ref colliderGeo, isImpact);

            yield return null;
        }

        /// <summary>
        /// Compares material indices rather than objects. Example with pair A→B: impact on a
        /// geometry using A sets B and registers it; separation while it uses B sets A. The loop
        /// keeps going after a swap, so with pairs A→B and B→C an impact on A ends at C.
        /// </summary>
        void PerformSwap(ref Geometry geo, bool isImpact)
        {
            if (_nativeMaterialPairs.Count == 0)
            {
                if (showDetailedDebugLog)
                {
                    Debug.LogWarning("No materials available in the agx collision listener. Nothing will be swapped.");
                }
                return;
            }
            
            foreach (NativeMaterialPair pair in _nativeMaterialPairs)
            {
                var fromMaterial = isImpact ? pair.fromMaterial : pair.toMaterial;
                if (geo.getMaterial().getIndex() == fromMaterial.getIndex())
                {
                    var toMaterial = isImpact ? pair.toMaterial : pair.fromMaterial;
                    // A null target stops the whole loop, so later pairs are not checked for this
                    // geometry.
                    if (toMaterial == null)
                    {
                        if (showDetailedDebugLog)
                        {
                            Debug.LogWarning("Material to swap is null");    
                        }
                        return;
                    }
                    geo.setMaterial(toMaterial);
                    if (isImpact)
                    {
                        _geometriesRegistered.Add(geo.getIndex());
                        if (showDetailedDebugLog)
                        {
                            Debug.Log($"Registered geo {geo.getOriginalBody().getName()}[{geo.getName()}] to the material swap listener. Geos saved: {_geometriesRegistered.Count}");
                        }
                    }
                    if (showDetailedDebugLog)
                    {
                        Debug.Log($"Material change! {geo.getOriginalBody().getName()}[{geo.getName()}] -> {toMaterial.getName()}");
                    }
                }
            }
        }
 
        /// <summary>
        /// Clears both lists only; geometries that currently carry a swapped material keep it.
        /// </summary>
        protected override void OnDestroy()
        {
            _geometriesRegistered?.Clear();
            _nativeMaterialPairs?.Clear();
        }

        /// <summary>
        /// Inspector-facing pair of Unity shape materials, converted to NativeMaterialPair in
        /// Initialize.
        /// </summary>
        [System.Serializable]
        public struct MaterialPair
        {
            public ShapeMaterial fromMaterial;
            public ShapeMaterial toMaterial;
        }

        /// <summary>
        /// Native agx materials resolved from a MaterialPair and used for all swaps at run time.
        /// </summary>
        private struct NativeMaterialPair
        {
            public agx.Material fromMaterial;
            public agx.Material toMaterial;
        }
    }
}
