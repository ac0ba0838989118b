/*
 * Detects a vehicle passing through a gate in the forbidden direction by tracking which gate tag
 * the main vehicle's Algoryx rigidbody touches first. gateStatus works as a small state machine.
 * It moves from Out to Entering on a GateOutside contact, or to Exiting on a GateInside contact,
 * and a four-second Invoke returns it to Out. Touching GateInside while Entering raises
 * _isInfringing for CooldownTime seconds. Update feeds that flag into a FilteredSignalEdge whose
 * OnHigh calls FireInfractionEvent. Init must run first, because it creates the edge, sets id and
 * subscribes to collisions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VehicleDynamics;
using VehicleDynamics.Components;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class AlgoryxForbiddenEntry : InfractionMonobehaviour
	{
		[System.Serializable]
		public class TagInfractionId
		{
			public Tags Tag;
			public InfractionId InfractionId;
		}

		public float CooldownTime = 4f;

		[SerializeField]
		public List<TagInfractionId> TagsToCheck;
		public float TimeToLowColdDownTime;
		public float TimeToHigh;

		private IVehicleService _vehicleService;
		private bool _isInfringing = false;
		private bool _infractionSent = false;
		private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

		private FilteredSignalEdge flankedCollisionSignalEdge;

		private AlgoryxVehicleRigidbody _algoryxVehicleRigidBody;

		[SerializeField]
		private EgateStatus gateStatus;

		public override bool IsInfringing()
		{
			return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
		}

		/// <summary>
		/// Indexes by id, which Init sets to ForbiddenEntry right after seeding that key. After
		/// Init, the lookup therefore finds an entry.
		/// </summary>
		public override int EventCount => _countDictionary.Count != 0 ? _countDictionary[id] : 0;

		[Inject]
		void Construct(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
		}

		public override void Init()
		{
			// Dictionary.Add throws if the key already exists, so Init must run only once. The
			// loop below skips ids that are already present, including ForbiddenEntry.
			_countDictionary.Add(InfractionId.ForbiddenEntry, 0);
			id = InfractionId.ForbiddenEntry;

			foreach (var tag in TagsToCheck)
			{
				if (!_countDictionary.ContainsKey(tag.InfractionId))
				{
					_countDictionary.Add(tag.InfractionId, 0);
				}
			}

			_algoryxVehicleRigidBody = (AlgoryxVehicleRigidbody)_vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
			if (_algoryxVehicleRigidBody != null)
			{
				_algoryxVehicleRigidBody.OnAlgoryxCollision += OnAlgoryxCollisionDetected;
				flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
				flankedCollisionSignalEdge.Update(false);
				flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
			}
			_initialized = true;
		}

		private void OnCollisionSignalEdgeDetected()
		{
			FireInfractionEvent();
		}

		private void OnAlgoryxCollisionDetected(agxCollide.GeometryContact obj, Tags[] tags)
		{
			// Example: a GateOutside contact moves Out to Entering. A GateInside contact before
			// the reset then sets Out and, if no infraction is pending, raises the flag. The
			// reverse order, GateInside then GateOutside, goes from Out to Exiting and back to Out
			// with no infraction.
			switch (gateStatus)
			{
				// Left or right, it can enter the mine entering by the left or right gate, any of them have the same tag
				case EgateStatus.Out:
					// ForbiddenEntry, entering to the mine
					if (tags.Contains(Tags.GateOutside))
					{
						gateStatus = EgateStatus.Entering;

						// IsInvoking stops timers from stacking, so a reset already scheduled by
						// an earlier transition is kept rather than restarted. That reset may then
						// fire sooner than four seconds after this contact.
						if (!IsInvoking("ResetGateStatus"))
						{
							Invoke("ResetGateStatus", 4);
						}
					}
					// While the gate status is out, it can exit the mine too
					else if (tags.Contains(Tags.GateInside))
					{
						gateStatus = EgateStatus.Exiting;

						if (!IsInvoking("ResetGateStatus"))
						{
							Invoke("ResetGateStatus", 4);
						}
					}
					break;
				// Forbidden entry, entering to the mine
				case EgateStatus.Entering:
					// Entering to the mine in the last interaction
					if (tags.Contains(Tags.GateInside))
					{
						// If a window is already open, the state stays Entering until
						// ResetGateStatus or the coroutine returns it to Out.
						if (!_infractionSent)
						{
							gateStatus = EgateStatus.Out;
							_infractionSent = true;
							_isInfringing = true;
							StartCoroutine(SetInfractionToFalse());
						}
					}
					// It changes the status to out when the vehicle is out
					else if (tags.Contains(Tags.GateOutside))
					{
						// Touching the outside gate again while Entering ends the sequence without
						// an infraction.
						gateStatus = EgateStatus.Out;
					}
					break;
				// It can exit the mine
				case EgateStatus.Exiting:
					// It changes the status to out when the vehicle is out
					if (tags.Contains(Tags.GateOutside) || tags.Contains(Tags.GateInside))
					{
						gateStatus = EgateStatus.Out;
					}
					break;
				default:
					gateStatus = EgateStatus.Out;
					break;
			}
		}

		private void ResetGateStatus()
		{
			// Called by name through Invoke and IsInvoking, so renaming this method breaks those
			// string references.
			gateStatus = EgateStatus.Out;
		}

		private IEnumerator SetInfractionToFalse()
		{
			yield return new WaitForSeconds(CooldownTime);
			_isInfringing = false;
			_infractionSent = false;
			// Also resets gateStatus, so a sequence begun during the window does not carry over.
			gateStatus = EgateStatus.Out;
		}

		private IEnumerator SetTriggerInfractionToFalse()
		{
			yield return new WaitForSeconds(0.05f);
			_isInfringing = false;
			_infractionSent = false;
		}

		private void Update()
		{
			// Null-conditional because the edge exists only when Init found the rigidbody.
			flankedCollisionSignalEdge?.Update(_isInfringing);
		}

		private void OnEnable()
		{
			// Before Init, or when no rigidbody was found, there is no edge to subscribe to.
			if (_algoryxVehicleRigidBody == null)
			{
				return;
			}
			
			flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
		}

		private void OnDisable()
		{
			if (flankedCollisionSignalEdge != null)
			{
				flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
			}
		}

		protected override void FireInfractionEvent()
		{
			if (_countDictionary.ContainsKey(id))
			{
				_countDictionary[id]++;
			}

			base.FireInfractionEvent();
		}

		public override void Dispose()
		{
			_countDictionary.Clear();
			_countDictionary = null;

			if (_initialized && _algoryxVehicleRigidBody != null)
			{
				_algoryxVehicleRigidBody.OnAlgoryxCollision -= OnAlgoryxCollisionDetected;
			}

			base.Dispose();
		}
	}
}
