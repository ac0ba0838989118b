/*
 * Base for collisionable components that register contact enter and exit callbacks with the
 * injected collisions service and remove them on destroy. Registration needs both the service and
 * an initialized AGX rigid body. Until both exist, RegisterListeners returns without effect and
 * can be called again later. The _listenersRegistered flag limits registration to once. The
 * default enter callback records the contact time in LastCollision and keeps the contact;
 * subclasses override either callback.
 */
using AGXUnity;
using agxCollide;
using agxSDK;
using TellaDor.Services.Algoryx;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.AGX
{
    public abstract class BaseAlgoryxImpactListener : Collisionable
    {
        [Inject]
        protected IAlgoryxCollisionsService CollisionsService { get; private set; }

        private bool _listenersRegistered;

        protected override bool Initialize()
        {
            // The rigid body must sit on this same game object; without it, initialization reports
            // failure and nothing registers.
            Rigidbody = GetComponent<RigidBody>();
            if (Rigidbody == null)
            {
                return false;
            }

            RegisterListeners();
            return true;
        }

        protected void RegisterListeners()
        {
            // Returning here before injection has happened leaves the flag false, so a later call
            // can still register.
            if (_listenersRegistered || CollisionsService == null)
            {
                return;
            }

            if (Rigidbody == null)
            {
                // Asks for initialization, which runs Initialize and looks up the rigid body.
                GetInitialized<BaseAlgoryxImpactListener>();
            }

            if (Rigidbody == null || Rigidbody.GetInitialized<RigidBody>() == null)
            {
                return;
            }

            CollisionsService.AddEnterListener(this, DoEnterPolicy);
            CollisionsService.AddExitListener(this, DoExitPolicy);
            _listenersRegistered = true;
        }

        protected virtual ContactEventListener.KeepContactPolicy DoEnterPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryContact geometryContact, Tags[] tags)
        {
            LastCollision = t;
            return ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
        }

        protected virtual bool DoExitPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryPair geometryPair)
        {
            return true;
        }

        protected override void OnDestroy()
        {
            // Removes only what was added, so destroying a component that never registered leaves
            // the service untouched.
            if (_listenersRegistered)
            {
                CollisionsService.RemoveEnterListener(this);
                CollisionsService.RemoveExitListener(this);
                _listenersRegistered = false;
            }

            base.OnDestroy();
        }
    }
}
