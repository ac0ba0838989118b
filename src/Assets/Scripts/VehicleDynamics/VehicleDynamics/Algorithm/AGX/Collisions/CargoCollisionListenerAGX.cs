/*
 * Reacts to new contacts on a cargo body. Each contact is ignored while the parent
 * PhysicsOperationBehaviour reports it is spawning. Otherwise the code notifies the assigned
 * pallet, logs the contact tags and reports broken cargo to the cargo collision plugin. It then
 * plays a collision sound, throttled to one every two seconds. OnAwake finds the parent operation,
 * and Zenject's Construct supplies the audio service and looks up the plugin, so both must have
 * run before the first contact arrives.
 */
using System.Collections;
using System.Collections.Generic;
using Obi;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using Tellador.DynamicObject.AGX;
using TellaDor.SimulatorModes;
using Zenject;
using TellaDor.Cargo;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using agxCollide;

namespace VehicleDynamics.AGX
{
    public class CargoCollisionListenerAGX : BaseAlgoryxImpactListener
    {
        private ICargoCollisionPlugin _cargoCollisionPlugin;
        private PhysicsOperationBehaviour _physicsOperation;
        private IGlobalAudioService _globalAudioService;
        /// <summary>
        /// Handle of the last collision sound started, kept so that it can be stopped before the
        /// next one begins.
        /// </summary>
        private PlayingAudioId _collisionAudioEvent;
        
        /// <summary>
        /// Time.time of the last played sound. It starts at 0, so the first sound can only play
        /// once Time.time exceeds 2 seconds.
        /// </summary>
        private float _lastSoundTime;

        public List<GameObject> ExcludedShapes;

        public PalletSet Pallet { get; set; }


        protected override void OnAwake()
        {
            _physicsOperation = GetComponentInParent<PhysicsOperationBehaviour>();
        }

        [Inject]
        private void Construct(IGlobalAudioService globalAudioService)
        {
            _globalAudioService = globalAudioService;
            _cargoCollisionPlugin = CollisionsService.GetPlugin<ICargoCollisionPlugin>();
        }

        /// <summary>
        /// Every path returns the base policy, so this override never changes the contact outcome
        /// itself. It only adds side effects, in this order: pallet notice, log, plugin notice,
        /// sound.
        /// </summary>
        protected override agxSDK.ContactEventListener.KeepContactPolicy DoEnterPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryContact geometryContact, Tags[] tags)
        {
            // Contacts made while the vehicle or cargo is being placed are passed straight to the
            // base, with no pallet, plugin or sound side effects.
            if (_physicsOperation.IsSpawning)
            {
                return base.DoEnterPolicy(t, gameObject1, gameObject2, geometryContact, tags);
            }

            // Pallet must be assigned by the time a non-spawning contact arrives, or this call
            // throws before the plugin is told.
            Pallet.NotifyPackageCollision(this);

            // Builds a comma-prefixed tag list for the log, e.g. tags A and B give ",A,B"; an
            // empty tag array gives an empty string.
            string tagsString = "";
            for (int i = 0; i < tags.Length; i++)
            {
                tagsString += "," + tags[i];
            }
            Debug.LogWarning(GetType() + " Collision between: " + gameObject1.name + "(" + gameObject1.GetInstanceID() + ") and " + gameObject2.name + " with tags: " + tagsString);
            
            _cargoCollisionPlugin.NotifyCargoBroken(gameObject1, geometryContact);
            StartCoroutine(PlayCollisionSound(gameObject1));
            return base.DoEnterPolicy(t, gameObject1, gameObject2, geometryContact, tags);
        }

        private IEnumerator PlayCollisionSound(GameObject gameObject)
        {
            // Throttle: with the last sound at 10.0 s, a contact at 11.5 s (difference 1.5) plays
            // nothing, while one at 12.1 s plays and resets the timer.
            if (Time.time - _lastSoundTime > 2.0f)
            {
                if (_collisionAudioEvent != null)
                {
                    _globalAudioService.StopEvent(_collisionAudioEvent);
                }

                // The audio material is chosen from the object name alone: names containing
                // "Packages" sound as Box, all others as Can.
                string material = gameObject.name.Contains("Packages")
                    ? BaseAudioManager.CollisionMaterial.Box.ToString()
                    : BaseAudioManager.CollisionMaterial.Can.ToString();
                // The switch is set on the emitting object before PlayEvent, so the event starts
                // with the chosen material.
                _globalAudioService.SetSwitch("Collision_Material", material, gameObject);
                _collisionAudioEvent = _globalAudioService.PlayEvent(AudioConstants.Event.Collision.Name, gameObject);
                _lastSoundTime = Time.time;
            }
            // StartCoroutine runs everything above this yield immediately, so the sound work
            // happens inside the contact callback; this yield only ends the coroutine on the next
            // frame.
            yield return null;
        }
    }
}
