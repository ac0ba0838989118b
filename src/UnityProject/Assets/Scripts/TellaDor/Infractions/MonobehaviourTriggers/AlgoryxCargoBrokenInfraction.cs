/*
 * Turns cargo-broken notifications from the collision service's cargo plugin into DamagedLoad
 * infraction events. Each HandleOnCargoBroken call sets id to DamagedLoad and, unless a one-second
 * window is already open, raises _isInfringing. Update feeds that flag every frame into a
 * FilteredSignalEdge, whose OnHigh event calls FireInfractionEvent; that method bumps the per-id
 * counter and then defers to the base class. Init must run before the first Update, because Update
 * calls the edge object directly and the edge is created in Init.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class AlgoryxCargoBrokenInfraction : InfractionMonobehaviour
	{
		[System.Serializable]
		public class TagInfractionId
		{
			public Tags Tag;
			public InfractionId InfractionId;
		}

		[SerializeField]
		public List<TagInfractionId> TagsToCheck;
		public float TimeToLowColdDownTime;
		public float TimeToHigh;
		private bool _isInfringing = false;
		private bool _infractionSent = false;
		/// <summary>
		/// Per-infraction-id event counts, seeded with zero in Init for DamagedLoad and for each id
		/// listed in TagsToCheck. FireInfractionEvent only increments ids that were seeded here.
		/// </summary>
		private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

		private FilteredSignalEdge flankedCollisionSignalEdge;

		private ICargoCollisionPlugin _cargoCollisionPlugin;

		public override bool IsInfringing()
		{
			// False until Init has created the edge object.
			return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
		}

		public override int EventCount => _countDictionary.Count != 0 ? _countDictionary[id] : 0;

		[Inject]
		void Construct(IAlgoryxCollisionsService collisionsService)
		{
			// Resolved at injection. Init later subscribes to this plugin's OnCargoBroken event,
			// and Dispose unsubscribes.
			_cargoCollisionPlugin = collisionsService.GetPlugin<ICargoCollisionPlugin>();
		}

		public override void Init()
		{
			// Dictionary.Add throws on a duplicate key, so Init is expected to run once per
			// instance. The loop below checks ContainsKey, so a TagsToCheck entry mapped to
			// DamagedLoad is not added twice.
			_countDictionary.Add(InfractionId.DamagedLoad, 0);

			foreach (var tag in TagsToCheck)
			{
				if (!_countDictionary.ContainsKey(tag.InfractionId))
				{
					_countDictionary.Add(tag.InfractionId, 0);
				}
			}

			flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
			// Fed a false sample before any handler is attached, so this first update cannot reach
			// FireInfractionEvent.
			flankedCollisionSignalEdge.Update(false);
			flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;

			_cargoCollisionPlugin.OnCargoBroken += HandleOnCargoBroken;
			_initialized = true;
		}

		private void OnCollisionSignalEdgeDetected()
		{
			FireInfractionEvent();
		}

		private void HandleOnCargoBroken(GameObject cargo)
		{
			// Set on every call, even while a window is already open.
			id = InfractionId.DamagedLoad;

			// _infractionSent blocks re-entry: further breaks during the one-second window neither
			// restart the coroutine nor extend the time _isInfringing stays true.
			if (!_infractionSent)
			{
				_infractionSent = true;
				_isInfringing = true;
				StartCoroutine(SetInfractionToFalse());
			}
		}

		private IEnumerator SetInfractionToFalse()
		{
			// After one second both flags clear, so Update starts feeding false and a later break
			// can open a new window.
			yield return new WaitForSeconds(1f);
			_isInfringing = false;
			_infractionSent = false;
		}

		private IEnumerator SetTriggerInfractionToFalse()
		{
			yield return new WaitForSeconds(0.05f);
			_isInfringing = false;
			_infractionSent = false;
		}

		private void Update()
		{
			// The edge object only sees _isInfringing through this per-frame call.
			flankedCollisionSignalEdge.Update(_isInfringing);
		}

		private void OnEnable()
		{
			// Before Init the edge object is null, so subscribing is left to Init.
			if (_initialized)
			{
				flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
			}
		}

		private void OnDisable()
		{
			flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
		}

		protected override void FireInfractionEvent()
		{
			// Ids that Init did not seed are passed to the base class without being counted.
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

			if (_initialized)
			{
				_cargoCollisionPlugin.OnCargoBroken -= HandleOnCargoBroken;
			}

			base.Dispose();
		}
	}
}
