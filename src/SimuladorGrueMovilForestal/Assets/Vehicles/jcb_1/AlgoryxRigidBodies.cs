/*
 * Gathers the AGX rigid bodies, constraints and tracks under this vehicle, initializes them, and
 * switches the vehicle's physics on and off. Init collects and initializes these parts and,
 * outside replay mode, starts the vehicle with physics disabled. EnablePhysics then toggles
 * tracks, bodies and the simulation's auto-stepping together, and when turning physics on it
 * reinitializes the tracks after a short delay. SetNetPhysics and SetReplayAGXPhysics instead make
 * every body kinematic, collecting the parts themselves if the arrays are still null. Collision
 * registration happens only on SetNetPhysics's collection path, and Shutdown undoes it.
 */
using AGXUnity;
using AGXUnity.Model;
using TellaDor.Configuration;
using TellaDor.Services.Algoryx;
using TellaDor.SimulatorModes;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace VehicleDynamics.AGX
{
    public class AlgoryxRigidBodies : BaseVehicleComponent, IAlgoryxPhysicsEnabler
    { 
        private RigidBody[] _rigidbodies;
        /// <summary>
        /// Filled only when SetNetPhysics does its own collection. After Init alone it stays null,
        /// so Shutdown has nothing to deregister.
        /// </summary>
        private List<RigidBody> _collisionableRigidbodies;
        private Constraint[] _constraints;
        private Track[] _tracks;
        private Simulation _simulation;

        [Inject] private readonly IAlgoryxCollisionsService _collisionsService;
        [Inject] private readonly ISimulatorModes simMode;       
        [Inject] private readonly IConfiguration config;

        /// <summary>
        /// Delay in seconds before tracks are reinitialized once physics is enabled. Init sets it
        /// to 0.1, and a value of 0 would also make Init skip track initialization.
        /// </summary>
        private float initTracksValue;

        public override void Init()
        {            
            initTracksValue = 0.1f;
            _simulation = AGXUnity.UniqueGameObject<AGXUnity.Simulation>.Instance;

            _rigidbodies = GetComponentsInChildren<RigidBody>();
            _constraints = GetComponentsInChildren<Constraint>();
            _tracks = GetComponentsInChildren<Track>();

            for (int i = 0; i < _rigidbodies.Length; i++)
            {
                _rigidbodies[i] = _rigidbodies[i].GetInitialized<RigidBody>();
            }

            for (int i = 0; i < _constraints.Length; i++)
            {
                _constraints[i] = _constraints[i].GetInitialized<Constraint>();
            }

            if (initTracksValue != 0) 
            {
                for (int i = 0; i < _tracks.Length; i++)
                {
                    _tracks[i] = _tracks[i].GetInitialized<Track>();
                }
            }

            // In replay mode Init leaves the bodies as they are. Elsewhere the vehicle stays
            // frozen until EnablePhysics(true) is called.
            if (!simMode.IsReplayMode()) 
            {
                EnablePhysics(false);
            }
        }

        public void EnablePhysics(bool enabled)
        {
            if (simMode.IsReplayMode()) return;
            Debug.Log($"Physics Enabled: {enabled}");

            for (int i = 0; i < _tracks.Length; i++)
            {
                _tracks[i].gameObject.SetActive(enabled);
            }
            for (int i = 0; i < _rigidbodies.Length; i++)
            {
                _rigidbodies[i].Native?.setEnable(enabled);
                if (!enabled)
                {
                    // Clearing linear and angular velocity on disable means a later enable resumes
                    // from rest, not with the motion the body had when it was frozen.
                    _rigidbodies[i].Native?.setVelocity(new agx.Vec3(0, 0, 0));
                    _rigidbodies[i].Native?.setAngularVelocity(new agx.Vec3(0, 0, 0));
                }
            }

            if (enabled) StartCoroutine(ReInitializeTracks());

            // Auto-stepping follows the flag, so the whole simulation stops stepping while physics
            // is off. This is skipped if Init found no Simulation instance.
            if (_simulation != null)
                _simulation.AutoSteppingMode = enabled ? AGXUnity.Simulation.AutoSteppingModes.FixedUpdate : AGXUnity.Simulation.AutoSteppingModes.Disabled;
        }

        public void SetNetPhysics()
        {
            // Collection path for when Init has not run: it gathers and initializes the parts and
            // registers the tagged bodies. Tracks are gathered here but not initialized.
            if (_rigidbodies == null)
            {
                _rigidbodies = GetComponentsInChildren<RigidBody>();
                _constraints = GetComponentsInChildren<Constraint>();
                _tracks = GetComponentsInChildren<Track>();

                _collisionableRigidbodies = new List<RigidBody>();

                for (int i = 0; i < _rigidbodies.Length; i++)
                {
                    _rigidbodies[i] = _rigidbodies[i].GetInitialized<RigidBody>();

                    CheckAndAddRigidBodyToCollisionables(_rigidbodies[i]);
                }

                for (int i = 0; i < _constraints.Length; i++)
                {
                    _constraints[i] = _constraints[i].GetInitialized<Constraint>();
                }
            }

            for (int i = 0; i < _rigidbodies.Length; i++)
            {
                // Each body is disabled, switched to kinematic motion control, stopped and
                // re-enabled. It then moves only where it is placed and carries no leftover
                // velocity.
                _rigidbodies[i].Native.setEnable(false);
                _rigidbodies[i].Native.setMotionControl(agx.RigidBody.MotionControl.KINEMATICS);

                _rigidbodies[i].Native.setVelocity(new agx.Vec3(0, 0, 0));
                _rigidbodies[i].Native.setAngularVelocity(new agx.Vec3(0, 0, 0));

                _rigidbodies[i].Native.setEnable(true);
            }
        }

        public void SetReplayAGXPhysics()
        {
            // Same collection as SetNetPhysics, but without tracks and without collision
            // registration, so Shutdown deregisters nothing after this path.
            if (_rigidbodies == null)
            {
                _rigidbodies = GetComponentsInChildren<RigidBody>();
                _constraints = GetComponentsInChildren<Constraint>();

                for (int i = 0; i < _rigidbodies.Length; i++)
                {
                    _rigidbodies[i] = _rigidbodies[i].GetInitialized<RigidBody>();
                }

                for (int i = 0; i < _constraints.Length; i++)
                {
                    _constraints[i] = _constraints[i].GetInitialized<Constraint>();
                }
            }

            for (int i = 0; i < _rigidbodies.Length; i++)
            {
                _rigidbodies[i].Native.setEnable(false);
                _rigidbodies[i].Native.setMotionControl(agx.RigidBody.MotionControl.KINEMATICS);

                _rigidbodies[i].Native.setVelocity(new agx.Vec3(0, 0, 0));
                _rigidbodies[i].Native.setAngularVelocity(new agx.Vec3(0, 0, 0));

                _rigidbodies[i].Native.setEnable(true);
            }
        }

        public override void Shutdown()
        {
            DesregisterDynamicRigidBodiesFromCollisionsService();
        }

        IEnumerator ReInitializeTracks()
        {
            yield return new WaitForSeconds(initTracksValue == 0 ? 0.1f : initTracksValue);
            for (int i = 0; i < _tracks.Length; i++)
            {
                _tracks[i].ReInitialize();
            }
        }

        /// <summary>
        /// A body qualifies when its GameObject has a MultiTag containing Tags.DumperAGXCollision.
        /// It is then remembered in the list and registered with the collisions service together
        /// with that tag.
        /// </summary>
        private void CheckAndAddRigidBodyToCollisionables(RigidBody rigidbody)
        {
            var tag = rigidbody.gameObject.GetComponent<MultiTag>();

            if (tag != null && tag.Tags.Contains(Tags.DumperAGXCollision))
            {
                _collisionableRigidbodies.Add(rigidbody);
                _collisionsService.RegisterDynamicRigidBody(rigidbody, rigidbody.GetComponent<MultiTag>());
            }
        }

        private void DesregisterDynamicRigidBodiesFromCollisionsService()
        {
            if (_collisionableRigidbodies == null)
            {
                return;
            }

            foreach (var rigidbody in _collisionableRigidbodies)
            {
                _collisionsService.DesregisterDynamicRigidBody(rigidbody);
            }

            // Clearing and nulling the list makes a second Shutdown return early at the null
            // check.
            _collisionableRigidbodies.Clear();
            _collisionableRigidbodies = null;
        }
    }
}
