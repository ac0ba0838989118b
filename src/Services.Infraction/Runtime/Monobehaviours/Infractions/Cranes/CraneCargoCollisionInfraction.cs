/*
 * Raises a crane infraction while a cargo collider touches an object whose layer is in
 * _whatIsCollisionInfraction. Init subscribes to the enter and exit relays of every configured
 * cargo and builds a FilteredSignalEdge whose OnHigh fires the event. Each frame, Update feeds the
 * edge with whether a masked target is currently held. The collision handlers only set or clear
 * _collisionTarget, so they hand the result to the per-frame edge rather than firing directly.
 * Init must run before the first Update, because Update uses the edge unguarded.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Used to caused an infraction when the crane cargo collides with anything present in the _whatIsCollisionInfraction layer mask.
    /// </summary>
    public class CraneCargoCollisionInfraction : InfractionMonobehaviour
    {
        [SerializeField] private LayerMask _whatIsCollisionInfraction;
        [SerializeField] private float TimeToLowColdDownTime;
        [SerializeField] private float TimeToHigh;
        private GameObject _collisionTarget;
        private ICraneConfigService _craneConfigService;
        private CraneCargoDescriptor[] _craneCargoDescriptors;
        /// <summary>
        /// Built in Init from TimeToHigh and TimeToLowColdDownTime. IsInfringing reports its raw
        /// signal.
        /// </summary>
        private FilteredSignalEdge flankedCollisionSignalEdge;

        [Inject]
        private void Inject(ICraneConfigService craneConfigService)
        {
            _craneConfigService = craneConfigService;
        }

        public override void Init()
        {
            _craneCargoDescriptors = _craneConfigService.CraneCargoManager.CraneCargoDescriptors;

            foreach (CraneCargoDescriptor craneCargoDescriptor in _craneCargoDescriptors)
            {
                craneCargoDescriptor.CargoColliderRelay.OnCargoCollisionEnter += DetectCollisionEnter;
                craneCargoDescriptor.CargoColliderRelay.OnCargoCollisionExit += DetectCollisionExit;
            }

            flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
            // The edge starts from a low signal before the handler is attached, so the first frame
            // with a collision is seen as a rise.
            flankedCollisionSignalEdge.Update(false);
            flankedCollisionSignalEdge.OnHigh += FireInfractionEvent;
            _initialized = true;
        }

        private void Update()
        {
            flankedCollisionSignalEdge.Update(_collisionTarget != null);
        }

        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }

        private void DetectCollisionEnter(Collision collision)
        {
            // Relay events that arrive before Init are ignored.
            if (!_initialized)
            {
                return;
            }
            if (IsLayerInMask(collision.gameObject))
            {
                _collisionTarget = collision.gameObject;
                return;
            }
            // A contact with an unmasked object also clears the target, so the last entered
            // collider decides the state.
            _collisionTarget = null;
        }

        private void DetectCollisionExit(Collision collision)
        {
            // Any exit clears the target, even an exit from a different collider than the one
            // stored.
            _collisionTarget = null;
        }

        private bool IsLayerInMask(GameObject target)
        {
            // This is a bit test on the layer mask. For layer 8, 1 << 8 = 256, so the object
            // matches only if bit 256 is set in the mask value.
            return ((_whatIsCollisionInfraction.value & (1 << target.layer)) != 0);
        }
    }
}
