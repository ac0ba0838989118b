/*
 * Synchronizes a traffic vehicle's dust particle emission over UNet. NetUpdate sends the local
 * emission state through a Command on channel 5, and the server relays it to clients with a
 * ClientRpc. On the first RPC, a client without authority creates a graphics creator for the
 * object in Instructor mode and marks itself initialized. It then turns emission and the particle
 * object on or off whenever they differ from the received value. The Rpc returns early on the
 * authority side, so initialized stays false there and the owner keeps broadcasting.
 */
namespace TellaDor.Services.Replay
{
    using TellaDor.Services.Registry;
    using TellaDor.Services.Replay.DataTypes;
    using SmokyData;
    using Traffic.scripts;
    using UnityEngine;
    using UnityEngine.Networking;
    using Zenject;

    public class SMKTrafficVehicleGraphicsSync : NetAuthorityBehaviour
    {
        bool initialized = false;
        public SMKTrafficVehicleGraphicsDescriptor _descriptor;
        private SmkVehicleGraphicsCreator _creator;

        /// <summary>
        /// Once a receiving copy is initialized it sends nothing; the owner never becomes
        /// initialized and sends on every update.
        /// </summary>
        protected override void NetUpdate()
        {
            if (initialized)
            {
                return;
            }

            if (ObjectUtil.IsNotNull(_descriptor) && ObjectUtil.IsNotNull(_descriptor.DustParticleClone))
            {
                CmdBroadcast(_descriptor.DustParticleClone.emission.enabled);
            }
        }

        /// <summary>
        /// Runs on the server and relays the value unchanged to all clients.
        /// </summary>
        [Command(channel = 5)]
        void CmdBroadcast(bool emission)
        {
            Rpc(emission);
        }

        [ClientRpc(channel = 5)]
        void Rpc(bool enabled)
        {
            // The owner already shows its own state, so it ignores the relay.
            if (hasAuthority)
            {
                return;
            } // this is the owner

            if (!initialized)
            {
                _creator = DescriptorCreators<SMKTrafficVehicleGraphicsDescriptor, SmkVehicleGraphicsCreator>.Create(gameObject);
                _creator.InitializeCreator(SimulatorModes.Mode.Instructor);
            }
            initialized = true;

            if (ObjectUtil.IsNull(_creator.Descriptor) || ObjectUtil.IsNull(_creator.Descriptor.DustParticleClone))
            {
                return;
            }

            // Nothing is done when the emitter already matches the received state.
            if (_creator.Descriptor.DustParticleClone.isEmitting == enabled)
            {
                return;
            }

            BehaviourEmitter(enabled);
        }

        private void BehaviourEmitter(bool enabled)
        {
            var emission = _creator.Descriptor.DustParticleClone.emission;
            emission.enabled = enabled;
            // The particle object is activated or deactivated together with emission, so disabled
            // dust is also hidden.
            _creator.Descriptor.DustParticleClone.gameObject.SetActive(enabled);
        }

        protected override bool ShouldAddBehaviour()
        {
            // The descriptor is also cached here, so NetUpdate can use it.
            _descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
            return ObjectUtil.IsNotNull(_descriptor);
        }

        protected override void AddBehaviourToGameObject()
        {
            _descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
        }

        protected override void DefaultConfiguration()
        {
            sendRate = 1;
        }
    }
}
