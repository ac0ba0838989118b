/*
 * Keeps inContact up to date from AGX contact enter and exit events whose second object counts as
 * ground. The base policy result is passed through unchanged.
 */
using agxCollide;
using agxSDK;
using UnityEngine;
using VehicleDynamics.AGX;

namespace VehicleDynamics
{
    public class AGXCollisionWithHeightField : BaseAlgoryxImpactListener
    {
        public bool inContact;

        /// <summary>
        /// Ground here is any object with a HeightField on itself or a child; subclasses override
        /// this test.
        /// </summary>
        protected virtual bool IsGround(GameObject other) => other.GetComponentInChildren<AGXUnity.Collide.HeightField>() != null;

        protected override ContactEventListener.KeepContactPolicy DoEnterPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryContact geometryContact, Tags[] tags)
        {
            if (gameObject2 != null && IsGround(gameObject2))
                inContact = true;
            return base.DoEnterPolicy(t, gameObject1, gameObject2, geometryContact, tags);
        }

        protected override bool DoExitPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryPair geometryPair)
        {
            // A single flag covers all contacts, so the latest ground enter or exit decides its
            // value.
            if (gameObject2 != null && IsGround(gameObject2))
                inContact = false;
            return base.DoExitPolicy(t, gameObject1, gameObject2, geometryPair);
        }
    }
}
