/*
 * Sorts collisions reported by the main vehicle's Algoryx rigidbody into infraction ids and raises
 * an infraction through a FilteredSignalEdge. Init looks up the rigidbody and, only if one is
 * found, subscribes to OnAlgoryxCollision and creates the edge. Each recognised collision picks an
 * id from its tags. If no cooldown is running, it also sets _isInfringing and starts a
 * CooldownTime coroutine through the coroutine service. Update feeds that flag to the edge every
 * frame. The edge's OnHigh calls FireInfractionEvent, which counts per id before calling the base
 * class.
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
	public class AlgoryxCollisionInfraction : InfractionMonobehaviour
	{
		[System.Serializable]
		public class TagInfractionId
		{
			public Tags Tag;
			public InfractionId InfractionId;
		}

		/// <summary>
		/// Seconds that _isInfringing stays true after a recognised collision; the default is 4.
		/// </summary>
		public float CooldownTime = 4f;

		[SerializeField]
		public List<TagInfractionId> TagsToCheck;
		public float TimeToLowColdDownTime;
		public float TimeToHigh;

		private IVehicleService _vehicleService;
		private ICoroutineService _coroutineService;
		private bool _isInfringing = false;
		private bool _infractionSent = false;
		/// <summary>
		/// Holds counts only for the ids listed in TagsToCheck. Other ids are still fired but are
		/// not counted.
		/// </summary>
		private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

		private FilteredSignalEdge flankedCollisionSignalEdge;

		private AlgoryxVehicleRigidbody _algoryxVehicleRigidBody;

		public override bool IsInfringing()
		{
			return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
		}

		/// <summary>
		/// Returns zero for any current id that Init did not seed.
		/// </summary>
		public override int EventCount => _countDictionary.ContainsKey(id) ? _countDictionary[id] : 0;

		[Inject]
		void Construct(IVehicleService vehicleService, ICoroutineService coroutineService)
		{
			_vehicleService = vehicleService;
			_coroutineService = coroutineService;
		}

		public override void Init()
		{
			foreach (var tag in TagsToCheck)
			{
				if (!_countDictionary.ContainsKey(tag.InfractionId))
				{
					_countDictionary.Add(tag.InfractionId, 0);
				}
			}

			// The direct cast throws InvalidCastException if the rigidbody component is another
			// IVehicleRigidbody type. A null lookup result stays null and leaves the edge
			// uncreated.
			_algoryxVehicleRigidBody = (AlgoryxVehicleRigidbody)_vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
			if (_algoryxVehicleRigidBody != null)
			{
				_algoryxVehicleRigidBody.OnAlgoryxCollision += OnAlgoryxCollisionDetected;
				flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
				flankedCollisionSignalEdge.Update(false);
				flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
			}
			// Set even when no rigidbody was found, which is why Dispose also checks the rigidbody
			// for null.
			_initialized = true;
		}

		private void OnCollisionSignalEdgeDetected()
		{
			FireInfractionEvent();
		}

		private void OnAlgoryxCollisionDetected(agxCollide.GeometryContact obj, Tags[] tags)
		{
			// Tags are tested in this fixed order, so a contact carrying several tags gets the
			// first match. For example, a contact with both DumperAGXCollision and AGXCollision
			// becomes CollisionWithDumperAGX.
			if (tags.Contains(Tags.DumperAGXCollision))
			{
				id = InfractionId.CollisionWithDumperAGX;
			}
			else if (tags.Contains(Tags.WheelLoaderAGXCollision))
			{
				id = InfractionId.CollisionWithWheelLoaderAGX;
			}
			else if (tags.Contains(Tags.ExcavatorAGXCollision))
			{
				id = InfractionId.CollisionWithExcavatorAGX;
			}
			else if (tags.Contains(Tags.CrusherAGXCollision))
			{
				id = InfractionId.CollisionWithCrusherAGX;
			}
			else if (tags.Contains(Tags.TruckAGXCollision))
			{
				id = InfractionId.CollisionWithTruckAGX;
			}
			else if (tags.Contains(Tags.ConeAGXCollision))
			{
				id = InfractionId.CollisionWithConeAGX;
			}
			else if (tags.Contains(Tags.PipelineAGXCollision))
			{
				id = InfractionId.CollisionWithPipeline;
			}
			else if (tags.Contains(Tags.AGXCollision))
			{
				id = InfractionId.Collision;
			}
			else
			{
				// Contacts with none of these tags are ignored and leave both id and the cooldown
				// untouched.
				return;
			}

			// While a cooldown runs, later collisions still overwrite id but do not restart the
			// timer.
			if (!_infractionSent)
			{
				_infractionSent = true;
				_isInfringing = true;
				_coroutineService.StartCoroutine(this, SetInfractionToFalse());
			}
		}

		private IEnumerator<float> SetInfractionToFalse()
		{
			// Clearing both flags after CooldownTime lets Update feed false to the edge and lets
			// the next tagged collision open a new window.
			yield return CoroutineUtils.WaitForSeconds(CooldownTime);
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
			// Before Init, or when no rigidbody was found, no edge exists to subscribe to.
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
