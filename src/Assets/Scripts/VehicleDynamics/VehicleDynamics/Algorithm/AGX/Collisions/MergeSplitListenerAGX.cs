/*
 * Acts as a merge-split sensor. When another body's geometry makes contact with this listener's
 * body, that body is split off and its merging is disabled. When the geometry separates, merging
 * is re-enabled only once no sensor still holds it. The count of sensors holding a body is stored
 * as an int property in that body's agx property container, so all listeners share it. With
 * NotifyMergeSplit, a PalletSet on the object also gets split-state and guide-line notices; on
 * merge this also happens in DISTANCE_MODE.
 */
using AGXUnity;
using AGXUnity.Collide;
using agxSDK;
using agxCollide;
using UnityEngine;
using System.Collections.Generic;

using System.Collections;
using Geometry = agxCollide.Geometry;
using TellaDor.Services.Algoryx.Plugins;
using Tellador.DynamicObject.AGX;
using Zenject;

namespace VehicleDynamics.AGX
{
    public class MergeSplitListenerAGX : BaseAlgoryxImpactListener
    {
        public bool showDetailedDebugLog = false;
        public bool NotifyMergeSplit = false;

        /// <summary>
        /// Cached native id of this listener's body. A cached 0 counts as not yet read, so a body
        /// whose id is 0 is queried on every access.
        /// </summary>
        private uint _id = 0;

        /// <summary>
        /// Property key on the other body's property container; every instance uses the same key,
        /// so counts from several sensors add up.
        /// </summary>
        string geomsInsideMSSensors = "geomsInsideMSSensors";
        
        public uint RigidBodyId
        {
            get
            {
                if (_id == 0)
                {
                    _id = Rigidbody.Native.getId();
                }

                return _id;
            }
        }

        protected override ContactEventListener.KeepContactPolicy DoEnterPolicy(
            double t,
            GameObject gameObject1,
            GameObject gameObject2,
            GeometryContact geometryContact,
            Tags[] tags
        )
        {
            // Only runs when gameObject2 is present, and that object is what Split acts on. The
            // geometry and rigid body chosen are the ones whose body id differs from this
            // sensor's, checking index 0 first.
            if (gameObject2 != null)
            {
                Geometry geomToSet = geometryContact.rigidBody(0).getId() != RigidBodyId
                    ? geometryContact.geometry(0)
                    : geometryContact.geometry(1);
                StartCoroutine(SetSplit(gameObject2,
                    geometryContact.rigidBody(0).getId() != RigidBodyId
                        ? geometryContact.rigidBody(0)
                        : geometryContact.rigidBody(1), geomToSet));
            }

            return base.DoEnterPolicy(t, gameObject1, gameObject2, geometryContact, tags);
        }

        protected override bool DoExitPolicy(
            double t,
            GameObject gameObject1,
            GameObject gameObject2,
            GeometryPair geometryPair
        )
        {
            if (gameObject2 != null)
            {
                // Picks the first geometry if its body is not this sensor's, otherwise the second.
                Geometry geomToSet = geometryPair.first.getRigidBody().getId() != RigidBodyId
                    ? geometryPair.first
                    : geometryPair.second;
                StartCoroutine(SetMerge(gameObject2, geomToSet));
            }

            return base.DoExitPolicy(t, gameObject1, gameObject2, geometryPair);
        }

        private IEnumerator SetMerge(GameObject go, Geometry geo)
        {
            agx.PropertyContainer propertyContainer = geo.getOriginalBody().getPropertyContainer();
            // A missing property starts at 1, so an exit with no recorded entry decrements to 0
            // and merges.
            int mergeSplitSensorsCount = 1;
            if (!propertyContainer.hasPropertyInt(geomsInsideMSSensors))
            {
                propertyContainer.addPropertyInt(geomsInsideMSSensors, mergeSplitSensorsCount);
            }
            else
            {
                mergeSplitSensorsCount = propertyContainer.getPropertyInt(geomsInsideMSSensors);
            }

            mergeSplitSensorsCount--;
            propertyContainer.setPropertyInt(geomsInsideMSSensors, mergeSplitSensorsCount);

            if (showDetailedDebugLog)
            {
                Debug.LogWarning(
                    this.name + " MS Geometries of " + go.name + " inside sensors: " + mergeSplitSensorsCount);
            }

            // Example: a body inside two sensors has count 2. The first exit leaves 1 and it stays
            // split; the second exit reaches 0 and merges. A negative count is stored back as 0
            // before merging.
            if (mergeSplitSensorsCount <= 0)
            {
                if (mergeSplitSensorsCount < 0)
                {
                    propertyContainer.setPropertyInt(geomsInsideMSSensors, 0);
                }
                Merge(go);
            }
            yield return null;
        }

        private IEnumerator SetSplit(GameObject rb, agx.RigidBody rbAgx, Geometry geometry)
        {
            agx.PropertyContainer propertyContainer = geometry.getOriginalBody().getPropertyContainer();
            // A missing property starts at 0, so the first entry records 1. Split runs on every
            // entry, even if the body is already split.
            int mergeSplitSensorsCount = 0;
            if (!propertyContainer.hasPropertyInt(geomsInsideMSSensors))
            {
                propertyContainer.addPropertyInt(geomsInsideMSSensors, mergeSplitSensorsCount);
            }
            else
            {
                mergeSplitSensorsCount = propertyContainer.getPropertyInt(geomsInsideMSSensors);
            }

            mergeSplitSensorsCount++;
            propertyContainer.setPropertyInt(geomsInsideMSSensors, mergeSplitSensorsCount);

            if (showDetailedDebugLog)
            {
                Debug.LogWarning(this.name + " MS Geometries of " + rb.name + " inside sensors: " + mergeSplitSensorsCount);
            }

            Split(rb, rbAgx);
            
            yield return null;
        }

        void Split(GameObject go, agx.RigidBody rbAgx)
        {
            // Turns off merging on the body's MergeSplitProperties and splits it now; only Merge
            // turns merging back on, once the count reaches zero.
            MergeSplitProperties mergeSplit = go.GetComponent<MergeSplitProperties>();
            if (mergeSplit != null)
            {
                if (showDetailedDebugLog)
                {
                    Debug.Log(name + " Disabling merge of " + rbAgx.getName());
                }
                mergeSplit.EnableMerge = false;
                agxSDK.MergeSplitHandler.split(rbAgx);
            }

            // Pallet notices on split are sent only when NotifyMergeSplit is set.
            PalletSet pallet = go.GetComponent<PalletSet>();
            if (pallet != null)
            {
                if (NotifyMergeSplit)
                {
                    pallet.SetSplit(true);
                    pallet.ActivateGuideLines(true);
                }
            }
        }

        void Merge(GameObject go)
        {
            MergeSplitProperties mergeSplit = go.GetComponent<MergeSplitProperties>();
            if (mergeSplit != null)
            {
                mergeSplit.EnableMerge = true;
                
                if (showDetailedDebugLog)
                {
                    Debug.Log(name + " Enabling merge of " + go.name);
                }           
            }

            PalletSet pallet = go.GetComponent<PalletSet>();
            if (pallet != null)
            {
                // On merge, pallets are also notified in DISTANCE_MODE even when NotifyMergeSplit
                // is off.
                if (NotifyMergeSplit || pallet.NotificationMode == TellaDor.Cargo.CargoMovedNotificationMode.DISTANCE_MODE)
                {
                    pallet.SetSplit(false);
                    pallet.ActivateGuideLines(false);
                }
            }
        } 

        protected override void OnDestroy()
        {
        }
    }
}
