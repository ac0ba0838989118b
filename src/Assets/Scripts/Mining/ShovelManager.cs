/*
 * Tracks a shovel's loading work in simulation mode as truck cycles, each holding bucket
 * subcycles, and keeps session counters and running averages. Cargo changes from the vehicle's
 * cargo containers open a cycle and a subcycle on the first positive load. Unload events from the
 * scenery cargo manager add to the unloaded totals, and once the bucket empties after unloading, a
 * two-second coroutine closes the subcycle. The horn input spawns a dumper, and the end-of-truck
 * input (or exiting the simulation) records the truck's cell filling, closes the cycle and
 * despawns the dumper. Each frame OnUpdate refreshes the open cycle's time, distance and load from
 * snapshots taken when it opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Input;
using TellaDor.Sensors.VehicleSensing;

namespace VehicleDynamics.ComponentBasedModel
{
	public class ShovelCycleComponent : CycleComponent, IShovelCycle
	{
		/// <summary>
		/// One ShovelLoadCycle per truck, appended when the first cargo of a new cycle arrives;
		/// Init replaces it with an empty list in simulation mode.
		/// </summary>
		[SerializeField] protected List<ShovelLoadCycle> loadCycles;
		[SerializeField] private List<UnloadZoneContainer> unloadZoneList = new List<UnloadZoneContainer>();
		protected ShovelLoadCycle currentLoadCycle;
		protected ShovelLoadCycle.LoadSubcycle currentLoadSubcycle;
		protected VehicleCargoContainer[] vehicleContainers;

		#region IShovelCycle

		public List<ShovelLoadCycle> LoadCycles => loadCycles;
		public ShovelLoadCycle CurrentLoadCycle => currentLoadCycle;

		public event Action<float> OnDumperClose;

		public float CargoInVehicle { get; private set; }

		#endregion IShovelCycle

		protected VehicleDynamics.AGX.IBucket bucket;

		/// <summary>
		/// Zone of the most recent unload; end-of-truck reads its cargo ratio and its BucketManager
		/// cells, and it stays null until the first unload.
		/// </summary>
		[SerializeField] private UnloadZoneContainer lastUnloadZone;

		protected bool _initialized = false;
		/// <summary>
		/// Set only after SpawnDumper succeeds and cleared at end of truck; while it is true, the
		/// horn refuses to spawn another dumper.
		/// </summary>
		protected bool _loadingDumper = false;

		#region Counters

		protected int _cargosMoved = 0;
		protected int _avgTruckTime = 0;
		protected int _avgCycleTime = 0;
		protected int _avgTruckLoad = 0;
		protected int _avgTruckDistance = 0;
		protected int _totalSubcyclesCounter = 0;

		/// <summary>
		/// Running sums over closed trucks (and closed subcycles for cycle time), added in
		/// CloseCycle and CloseSubcycle; the update methods divide them by the counts.
		/// </summary>
		protected Double avgTruckTimeValue = 0;
		protected Double avgTruckLoadValue = 0;
		protected Double avgTruckDistanceValue = 0;
		protected Double avgCycleTimeValue = 0;

		#region Cycle-varaibles

		/// <summary> Cycle counter </summary>
		protected int _cycleTruckNum = 0;

		/// <summary> Is a cycle active </summary>
		protected bool _recordingCycle = false;

		/// <summary> Is a close process active </summary>
		protected bool _closingCycle = false;

		/// <summary> Cycle time when cycle began </summary>
		protected float _initialCycleTime = 0;

		/// <summary> Cycle distance when cycle began </summary>
		protected float _initialCycleDistance = 0;

		/// <summary> Cargo unloaded during a cycle </summary>
		protected float _cycleCargoUnloaded = 0;

		#endregion

		#region Subcycle Variables

		/// <summary> Subcycle counter </summary>
		protected int _subcycleNum = 0;

		/// <summary> Is a subcycle active </summary>
		protected bool _recordingSubcycle = false;

		/// <summary> Is a close process active </summary>
		protected bool _closingSubcycle = false;

		/// <summary> Subcycle time when subcycle began </summary>
		protected float _initialSubcycleTime = 0;

		/// <summary> Subcycle distance when subcycle began </summary>
		protected float _initialSubcycleDistance = 0;

		protected float _maxCargoSubcycle = 0f;
		protected float _maxCargoSubcycleRatio = 0f;
		protected float _currentCargoSubcycleRatio = 0f;
		protected float _currentCargoUnloadedSubcycle = 0;
		protected float _currentCargoUnloadedSubcycleRatio = 0f;
		/// <summary>
		/// Accumulated bucket cargo that never reached an unload zone; ResetCountersCurrentSubcycle
		/// does not clear it.
		/// </summary>
		protected float _wastedCargoSubcycle = 0;

		#endregion

		#endregion

		#region Initialization

		public override void Init()
		{
			// Outside simulation mode the component stays inert: Init, InjectDependencies and
			// Shutdown return early, and OnUpdate does nothing because _initialized stays false.
			if (!_simulatorModes.IsSimulationMode())
				return;

			loadCycles = new List<ShovelLoadCycle>();
		}

		public override void InjectDependencies(IContainer container)
		{
			if (!_simulatorModes.IsSimulationMode())
				return;

			base.InjectDependencies(container);

			vehicleContainers = GetComponentsInChildren<VehicleCargoContainer>();
			bucket = container.GetVehicleComponent<VehicleDynamics.AGX.IBucket>();

			foreach (var c in vehicleContainers)
			{
				c.OnCargoVariation += OnShovelCargoVariation;
				c.OnRatioVariation += OnShovelCargoRatioVariation;
			}

			// The cargo manager comes from the deformable terrains service, so if that service is
			// not ready yet, the subscription waits for its ready event.
			if (_deformableTerrainsService.IsServiceReady)
			{
				SubscribeToUnloadOperations();
			}
			else
			{
				_deformableTerrainsService.OnServiceReady += OnDeformableTerrainsServiceReady;
			}

			_workflowService.OnExitSimulation += OnExitSimulation;
			_initialized = true;
		}

		private void OnExitSimulation()
		{
			// Finalizes an open truck exactly as the end-of-truck input would; with no cycle
			// recording it does nothing.
			OnEndOfTruckPressed(new InputEventData());
		}

		public override void OnInfraction(TellaDor.Services.Infraction.InfractionEventData data)
		{
			// Infractions count only against a subcycle that is being recorded; other categories
			// are ignored.
			if (!_recordingSubcycle || currentLoadSubcycle == null)
				return;

			if (data.Category == TellaDor.Services.Infraction.Category.Efficiency)
				currentLoadSubcycle.EfficiencyErrors++;
			else if (data.Category == TellaDor.Services.Infraction.Category.Security)
				currentLoadSubcycle.SecurityErrors++;
		}

		private void OnDeformableTerrainsServiceReady(TellaDor.Services.IService service)
		{
			// Unsubscribes first, so the subscription happens once even if the service raises
			// ready again.
			_deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
			SubscribeToUnloadOperations();
		}

		private void SubscribeToUnloadOperations()
		{
			_sceneryCargoManager = _deformableTerrainsService.GetSceneryCargoManager();
			_sceneryCargoManager.OnUnloaded += OnUnloaded;
		}

		private void OnUnloaded(float addedCargo, UnloadZoneContainer unloadZoneContainer)
		{
			_currentCargoUnloadedSubcycle += addedCargo;
			_cycleCargoUnloaded += addedCargo;
			// Each event is truncated before adding, so two unloads of 2.7 add 4 to _cargosMoved
			// rather than 5.
			_cargosMoved += (int)addedCargo;
			lastUnloadZone = unloadZoneContainer;
			if (!unloadZoneList.Contains(unloadZoneContainer))
				unloadZoneList.Add(unloadZoneContainer);
		}

		#endregion

		#region Events

		protected override void OnEndOfTruckPressed(InputEventData obj)
		{
			if (!_recordingCycle)
				return;
			// The last zone's cargo ratio is reported only when a dumper was spawned and cargo has
			// reached some zone.
			if (_loadingDumper && lastUnloadZone != null)
			{
				OnDumperClose?.Invoke(lastUnloadZone.GetCargoRatio);
			}

			// Order matters: the filling goes into currentLoadCycle, then its totals join the sums
			// and the counters reset, then the dumper is removed.
			SaveTruckLoadDistributionValues();
			CloseCycle();
			_trafficService.DespawnDumper();
			_loadingDumper = false;
		}

		private void SaveTruckLoadDistributionValues()
		{
			// According to past code, as huge refactoring would be needed to get the values about the truck load distribution,
			// we just get a reference to the last BucketManager and read from it.


			var bucketManager = lastUnloadZone?.gameObject.GetComponentInChildren<BucketManager>();
			
			if (ObjectUtil.IsNull(bucketManager))
			{
				// Without a BucketManager the truck still gets a filling list of nine zero cells.
				const int numberOfCells = 9;
				for (var i = 0; i < numberOfCells; i++)
				{
					currentLoadCycle.TruckCellsFilling.Add(0);
				}
				return;
			}
			
			foreach (var filling in bucketManager.bucketCells)
			{
				// One entry per bucket cell, rounded to a whole percent (47.6 becomes 48) and
				// appended to the cycle's list.
				currentLoadCycle.TruckCellsFilling.Add((int)System.Math.Round(filling.fillingPercent));
			}
		}

		protected void CloseCycle()
		{
			// The open subcycle closes first, so its time enters the cycle-time sum before the
			// cycle counters reset.
			CloseSubcycle();
			_recordingCycle = false;

			avgTruckTimeValue += currentLoadCycle.TruckTime;
			avgTruckLoadValue += currentLoadCycle.TruckLoad;
			avgTruckDistanceValue += currentLoadCycle.TruckDistance;

			ResetCountersCurrentCycle();
		}

		protected void CloseSubcycle()
		{
			if (_closingSubcycle)
			{
				// A delayed close is pending: StopAllCoroutines cancels it (and any other
				// coroutine on this component) so it cannot later close an already reset subcycle,
				// and clearing the flag lets the next emptying start a new delay.
				StopAllCoroutines();
				_recordingSubcycle = false;
				avgCycleTimeValue += currentLoadSubcycle.CycleTime;
				ResetCountersCurrentSubcycle();
				_closingSubcycle = false;
			}
			else if (_recordingSubcycle)
			{
				// If neither flag is set, nothing is added, so closing twice does not
				// double-count.
				_recordingSubcycle = false;
				avgCycleTimeValue += currentLoadSubcycle.CycleTime;
				ResetCountersCurrentSubcycle();
			}
		}

		protected override void OnClaxonPressed(InputEventData obj)
		{
			// Checks run in order: a dumper already loading, then an empty bucket, then the spawn
			// result; each failure shows a three-second popup and leaves _loadingDumper unchanged.
			if (_loadingDumper)
			{
				_guiService.ShowMessageInPopupForSeconds("Imposible posicionar camión",
					"Actualmente se está cargando un dumper, ciérrelo antes de continuar.", 3f);
				return;
			}
			if (CargoInVehicle <= 0)
			{
				_guiService.ShowMessageInPopupForSeconds("Imposible posicionar camión", "No hay suficiente carga", 3f);
				return;
			}
			// SpawnDumper reports failure with -2 or -1; any other return counts as a successful
			// spawn.
			int spawnResult = _trafficService.SpawnDumper();
			if (spawnResult == -2)
			{
				_guiService.ShowMessageInPopupForSeconds("Imposible posicionar camión", "Posición incorrecta del brazo/cazo", 3f);
				return;
			}
			if (spawnResult == -1)
			{
				_guiService.ShowMessageInPopupForSeconds("Imposible posicionar camión", "No es posible colocar el dumper en esa posición", 3f);
				return;
			}
			_loadingDumper = true;
		}

		#endregion

		#region Load/Unload Control

		protected virtual void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
		{
			OnShovelCargoVariationLoad(newCargo, ref _cycleTruckNum, loadCycles);
			OnShovelCargoVariationUnload(prevCargo, newCargo, maxCargo);
		}

		protected void OnShovelCargoVariationLoad(float newCargo, ref int newCycleTruckNum,
			List<ShovelLoadCycle> cycleList)
		{
			CargoInVehicle = newCargo;

			if (newCargo > 0)
			{
				if (!(_recordingCycle))
				{
					// Pre-increment numbers trucks from 1, and the count is written back through
					// ref; the start time and odometer reading are snapshots the update methods
					// subtract from.
					currentLoadCycle = CreateNewCycle(++newCycleTruckNum);
					cycleList.Add(currentLoadCycle);
					_initialCycleTime = Time.unscaledTime;
					_initialCycleDistance = _sensorController.DistanceTraveledInMeters;
					_recordingCycle = true;
				}

				if (!(_recordingSubcycle))
				{
					// Subcycle numbers restart at 1 per truck because ResetCountersCurrentCycle
					// zeroes _subcycleNum, while _totalSubcyclesCounter keeps counting across the
					// session as the divisor for average cycle time.
					currentLoadSubcycle = CreateNewSubcycle(++_subcycleNum);
					currentLoadCycle.shovelCycle.Add(this.currentLoadSubcycle);
					_totalSubcyclesCounter++;
					_initialSubcycleTime = Time.unscaledTime;
					_initialSubcycleDistance = _sensorController.DistanceTraveledInMeters;
					_recordingSubcycle = true;
				}

				// Peak cargo of the subcycle; it caps the unloaded amount when the subcycle
				// closes.
				if (this.CargoInVehicle > this._maxCargoSubcycle)
					_maxCargoSubcycle = CargoInVehicle;
			}
		}

		/// <summary> Starts closing the current subcycle once the shovel has been emptied after unloading </summary>
		protected void OnShovelCargoVariationUnload(float prevCargo, float newCargo, float maxCargo)
		{
			if (newCargo < prevCargo)
			{
				// Fires when cargo drops, something has been unloaded this subcycle and the bucket
				// is under 1% of capacity (0.4 of 50 gives 0.008); the _closingSubcycle check
				// keeps repeated drops from starting more delays.
				if (_currentCargoUnloadedSubcycle > 0 && (newCargo / maxCargo) < 0.01f)
				{
					if (!_closingSubcycle)
					{
						StartCoroutine(SendOnShovelUnloadedEvent(maxCargo));
					}
				}
			}
		}

		private void OnShovelCargoRatioVariation(float prevRatio, float newRatio)
		{
			// The peak ratio resets per subcycle; the current ratio feeds CyclePercentLoad.
			_currentCargoSubcycleRatio = newRatio;

			if (newRatio > _maxCargoSubcycleRatio)
			{
				_maxCargoSubcycleRatio = newRatio;
			}
		}

		IEnumerator SendOnShovelUnloadedEvent(float maxCargo)
		{
			_closingSubcycle = true;
			// During the two-second wait, in scaled game time, further unload events still add to
			// _currentCargoUnloadedSubcycle before it is measured.
			yield return new WaitForSeconds(2f);
			// Unloaded cargo is capped at the peak and the shortfall counts as wasted: with a peak
			// of 40, an unload of 35 adds 5, while an unload of 43 is capped to 40 and adds 0.
			if (_currentCargoUnloadedSubcycle > _maxCargoSubcycle)
			{
				_currentCargoUnloadedSubcycle = _maxCargoSubcycle;
			}
			_wastedCargoSubcycle += _maxCargoSubcycle - _currentCargoUnloadedSubcycle;
			currentLoadCycle.TruckUnloads++;
			CloseSubcycle();
		}

		private ShovelLoadCycle CreateNewCycle(int truckNum)
		{
			return new ShovelLoadCycle()
			{
				TruckNum = truckNum,
				TruckLoad = 0,
				TruckUnloads = 0,
				TruckTime = 0,
				TruckDistance = 0,
				TruckCellsFilling = new List<int>(),
				shovelCycle = new List<ShovelLoadCycle.LoadSubcycle>()
			};
		}

		private ShovelLoadCycle.LoadSubcycle CreateNewSubcycle(int subcycleNum)
		{
			return new ShovelLoadCycle.LoadSubcycle()
			{
				CycleNum = subcycleNum,
				CycleLoad = 0,
				CyclePercentLoad = 0,
				CycleTime = 0,
				CycleDistance = 0,
				SecurityErrors = 0,
				EfficiencyErrors = 0
			};
		}

		#region Reset Subcycle/Cycle counters

		private void ResetCountersCurrentSubcycle()
		{
			_initialSubcycleTime = 0;
			_initialSubcycleDistance = 0;
			_recordingSubcycle = false;

			_maxCargoSubcycle = 0;
			_maxCargoSubcycleRatio = 0;
			_currentCargoUnloadedSubcycle = 0;
		}

		/// <summary>
		/// _cycleTruckNum is not reset here, so truck numbers and the average divisors keep growing
		/// across the session.
		/// </summary>
		private void ResetCountersCurrentCycle()
		{
			_initialCycleTime = 0;
			_initialCycleDistance = 0;
			_recordingCycle = false;
			_subcycleNum = 0;
			_cycleCargoUnloaded = 0;
		}

		#endregion

		#endregion

		#region Cycle Update

		public override void OnUpdate()
		{
			if (!_initialized)
				return;

			UpdatedCurrentCycle();
		}

		protected virtual void UpdatedCurrentCycle()
		{
			if (_recordingCycle)
			{
				if (currentLoadCycle != null)
				{
					// Values are recomputed every frame from the start snapshots using unscaled
					// time, so time scaling does not change truck time; casts truncate, so 12.9 s
					// becomes 12.
					currentLoadCycle.TruckTime = (int)(Time.unscaledTime - _initialCycleTime);
					currentLoadCycle.TruckDistance = (int)(_sensorController.DistanceTraveledInMeters - _initialCycleDistance);
					currentLoadCycle.TruckLoad = (int)_cycleCargoUnloaded;

					// Averages include the open truck: the closed-truck sum plus the current
					// value, divided by the truck count. For example, closed loads summing 300 and
					// a current load of 90 on truck 3 give 130.
					_avgTruckLoad = Mathf.RoundToInt((float)(avgTruckLoadValue + currentLoadCycle.TruckLoad) / _cycleTruckNum);
					_avgTruckDistance = Mathf.RoundToInt((float)(avgTruckDistanceValue + currentLoadCycle.TruckDistance) / _cycleTruckNum);
					_avgTruckTime = Mathf.RoundToInt((float)(avgTruckTimeValue + currentLoadCycle.TruckTime) / _cycleTruckNum);

					UpdatedCurrentSubcycle();
				}
			}
		}

		protected virtual void UpdatedCurrentSubcycle()
		{
			if (_recordingSubcycle)
			{
				if (currentLoadSubcycle != null)
				{
					currentLoadSubcycle.CycleTime = (int)(Time.unscaledTime - _initialSubcycleTime);
					currentLoadSubcycle.CycleDistance = (int)(_sensorController.DistanceTraveledInMeters - _initialSubcycleDistance);
					currentLoadSubcycle.CycleLoad = (int)_currentCargoUnloadedSubcycle;
					// Rounds the current bucket ratio to a percent, so 0.834 gives 83.
					currentLoadSubcycle.CyclePercentLoad = Mathf.RoundToInt(_currentCargoSubcycleRatio * 100f);

					// Closed subcycle times plus the open one, divided by the session-wide
					// subcycle count.
					_avgCycleTime = Mathf.RoundToInt((float)((avgCycleTimeValue + currentLoadSubcycle.CycleTime) / _totalSubcyclesCounter));
				}
			}
		}

		#endregion

		#region Destroy

		public override void Shutdown()
		{
			if (!_simulatorModes.IsSimulationMode())
				return;

			base.Shutdown();

			// Undoes the subscriptions made in InjectDependencies and stops any pending delayed
			// close.
			foreach (var c in vehicleContainers)
			{
				c.OnCargoVariation -= OnShovelCargoVariation;
				c.OnRatioVariation -= OnShovelCargoRatioVariation;
			}

			if (_workflowService != null)
				_workflowService.OnExitSimulation -= OnExitSimulation;

			if (_sceneryCargoManager != null)
				_sceneryCargoManager.OnUnloaded -= OnUnloaded;
			StopAllCoroutines();
		}

		#endregion

		#region Counters

		/// <summary>
		/// Read-only session counters; the averages hold the values computed on the last OnUpdate.
		/// </summary>
		public int TotalSubcyclesCounter => _totalSubcyclesCounter;
		public int CargosMoved => _cargosMoved;
		public int AVGTruckTime => _avgTruckTime;
		public int AVGCycleTime => _avgCycleTime;
		public int AVGTruckLoad => _avgTruckLoad;
		public int AVGTruckDistance => _avgTruckDistance;

		#endregion

	}

}
