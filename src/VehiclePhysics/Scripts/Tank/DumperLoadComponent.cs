/*
 * Drives a tipping bed's normalized load held on a VariableCargo. InjectDependencies finds the
 * VariableCargo, DumperControl and UnloadZoneContainer. InitWithDependencies then takes the mound
 * objects and particle descriptor from the main vehicle, and ApplyInitConfig seeds the load from
 * the exercise parameter "WEIGHT_CHARGE" and sets init. Until init is set, OnUpdate does nothing.
 * After that, each movement of the bed caps the load at one minus the bed position, reports drops
 * to the unload zone, shows the matching sand mound, starts particles on the first drop and stops
 * them two seconds after the drop ends.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using VehiclePhysics.Utility;
using VehiclePhysics.Specialized;
using System.Collections;
using Zenject;
using System.Globalization;

namespace VehicleDynamics
{
    [DisallowMultipleComponent]
    public class DumperLoadComponent : BaseVehicleComponent, ILoad
    {
        [InjectAttribute]
        private IContextService _contextService;

        [InjectAttribute]
        private IVehicleService _vehicleService;

        private VariableCargo _variableCargo;
        private DumperControl _dumperControl;
        private UnloadZoneContainer _unloadZoneContainer;
        private DumperVPPDescriptor dumperVPPDescriptor;
        
        /// <summary>
        /// Bed position seen on the last processed change; OnUpdate recomputes the load only when
        /// DumperControl.position differs from it.
        /// </summary>
        private float _dumperPosition;
        /// <summary>
        /// Load after the last processed change, compared with the new load to tell whether
        /// material is falling out.
        /// </summary>
        private float _lastLoad;
        /// <summary>
        /// True from the first drop until the delayed stop coroutine finishes.
        /// </summary>
        private bool _isReleasingSand;
        /// <summary>
        /// Set while the stop coroutine scheduled from the idle branch is pending, so later idle
        /// frames do not start another one.
        /// </summary>
        private bool _isStopping;

        [SerializeField]
        private DumperLoadParameters dumperLoadParameters;

        /// <summary>
        /// Indexed by UpdateSandMounts bands; InitWithDependencies overwrites it with the main
        /// vehicle's SandPlaneDescriptor array, or null when that descriptor is absent, in which
        /// case mound updates do nothing.
        /// </summary>
        [SerializeField]
        private GameObject[] sandMounds;

        private bool init;

        #region PROPERTIES

        /// <summary>
        /// Returns 0 without a VariableCargo; otherwise the raw load, which is not clamped here and
        /// may exceed 1.
        /// </summary>
        public float LoadValueNormalized
        {
            get
            {
                if (!ObjectUtil.IsNotNull(_variableCargo))
                    return 0.0f;

                return _variableCargo.load;
            }
        }

        #endregion

        #region UNITY_METHODS

		public override void InjectDependencies(IContainer container)
		{
            // Obtener componentes necesarios para poder interactuar con los parámetros de físicas
            VehicleBase vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            // Any of these lookups may return null; ApplyInitConfig checks only the cargo and the
            // control.
            _dumperControl = vehicleBase.GetComponent<DumperControl>();
            _variableCargo = vehicleBase.GetComponentInChildren<VariableCargo>();
            _unloadZoneContainer = vehicleBase.GetComponentInChildren<UnloadZoneContainer>();
		}

        public override void InitWithDependencies()
        {
            sandMounds = _vehicleService.MainVehicle.GetComponentInVehicle<SandPlaneDescriptor>()?.sandMounds;
            dumperVPPDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<DumperVPPDescriptor>();

            ApplyInitConfig();
        }

		#endregion

		#region PUBLIC_METHODS

		private void ApplyInitConfig()
        {
            // Without either component, init stays false and OnUpdate never runs its logic.
            if (_variableCargo == null || _dumperControl ==null)
            {
                return;
            }

            // Goes through SetLoadPercentage so the unload zone and the mound match the starting
            // load.
            SetLoadPercentage(ParseLoadPercentage(), 0);
            // Taking snapshots of the position and the load means the first OnUpdate sees no
            // change until the bed actually moves.
            _dumperPosition = _dumperControl.position;
            _lastLoad = _variableCargo.load;
            _isReleasingSand = false;

            init = true;
        }

        /// <summary>
        /// Returns 0 when the key is missing or its value does not parse. InvariantCulture makes
        /// "0.5" read as 0.5 on any locale, while "0,5" fails and gives 0. The number is used as
        /// the normalized load without scaling.
        /// </summary>
        private float ParseLoadPercentage()
        {
            float loadPercentage = 0f;
            string dato =string.Empty;
            
            if (_contextService.OriginalExerciseParameteres.TryGetValue("WEIGHT_CHARGE", out dato))
            {
              if(float.TryParse(dato, NumberStyles.Float, CultureInfo.InvariantCulture, out float parsedValue))
                    loadPercentage = parsedValue;
            }
       
            return loadPercentage;
        }


        /// <summary>
        /// Writes the load, tells the unload zone only when it differs from the previous value,
        /// then refreshes the mound.
        /// </summary>
        public void SetLoadPercentage(float percentage, int currShovelID)
        {
            if (_variableCargo == null)
                return;

            _variableCargo.load = percentage;

            if (_variableCargo.load != prevPerc)
            {
                _unloadZoneContainer.SetCargo(percentage);
                prevPerc=percentage;
            }   

            UpdateSandMounts();
        }

        /// <summary>
        /// Sentinel far outside any load, so the first SetLoadPercentage call always counts as a
        /// change.
        /// </summary>
        float prevPerc=-100;
        #endregion

        #region UPDATE_
        public override void OnUpdate()
        {   
            if (!init)
            {
                return;
            }

            float dumperCargo = _variableCargo.load;
            float dumperPosition = _dumperControl.position;

            // Work is done only while there is load and the bed has moved since the last processed
            // frame.
            if (dumperCargo > 0 && _dumperPosition != dumperPosition)
            {
                // E.g. load 0.8 with the bed at 0.3 becomes min(0.8, 0.7) = 0.7; lowering the bed
                // to 0.1 gives min(0.7, 0.9) = 0.7, so load never comes back.
                _variableCargo.load = Mathf.Min(dumperCargo, 1-dumperPosition);
                _dumperPosition = dumperPosition;
                UpdateSandMounts();

                bool isLosingSand = _variableCargo.load < _lastLoad;
                if (isLosingSand)
                {
                    _unloadZoneContainer.SetCargo(_variableCargo.load);;
                }

                // The first drop starts the effects; movement that loses nothing while effects run
                // schedules a stop.
                if (isLosingSand && !_isReleasingSand)
                {
                    PlayParticles();
                    _isReleasingSand = true;
                }
                else if(!isLosingSand && _isReleasingSand)
                {
                    StartCoroutine(StopParticlesAfterSeconds(2f));
                }

                _lastLoad = _variableCargo.load;
            }
            else
            {
                // The bed is idle or empty, so one delayed stop is scheduled while the effects are
                // running.
                if (_isReleasingSand && !_isStopping)
                {
                    _isStopping = true;
                    StartCoroutine(StopParticlesAfterSeconds(2f));
                }
            }
        }

        /// <summary>
        /// After the wait, both flags are cleared before the particle systems are stopped.
        /// </summary>
        IEnumerator StopParticlesAfterSeconds(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            _isReleasingSand = false;
            _isStopping = false;
            StopParticles();
        }
        #endregion

        #region SandPlane

        /// <summary>
        /// Deactivates every mound; a null array leaves nothing to hide.
        /// </summary>
        public void HideSandMound()
        {
            if (sandMounds == null)
                return;
            for (int i = 0; i < sandMounds.Length; i++)
            {
                sandMounds[i].SetActive(false);
            }
           
        }

        /// <summary>
        /// Activates only the mound at idx; an idx beyond the array leaves all of them inactive.
        /// </summary>
        private void SetSandMound(int idx)
        {
            if (sandMounds == null)
                return;
              for (int i = 0; i < sandMounds.Length; i++)
            {
                sandMounds[i].SetActive(i == idx);
            }
        }

        /// <summary>
        /// Each band's upper bound is inclusive, e.g. 0.3 shows mound 3, 0.05 shows mound 0,
        /// exactly 0 hides all, and anything above 1.1 shows mound 12. A negative load falls into
        /// the first band.
        /// </summary>
        private void UpdateSandMounts()
        {
            // Ajustar modelo de montón de arena en caja si la carga es cambiada
            if (LoadValueNormalized == 0)
            {
                HideSandMound();
                return;
            }

            if (LoadValueNormalized <= 0.05)
            {
                SetSandMound(0);
            }
            else if (LoadValueNormalized <= 0.12)
            {
                SetSandMound(1);
            }
            else if (LoadValueNormalized <= 0.19)
            {
                SetSandMound(2);
            }
            else if (LoadValueNormalized <= 0.33)
            {
                SetSandMound(3);
            }
            else if (LoadValueNormalized <= 0.45)
            {
                SetSandMound(4);
            }
            else if (LoadValueNormalized <= 0.55)
            {
                SetSandMound(5);
            }
            else if (LoadValueNormalized <= 0.7)
            {
                SetSandMound(6);
            }
            else if (LoadValueNormalized <= 0.8)
            {
                SetSandMound(7);
            }
            else if (LoadValueNormalized <= 0.88)
            {
                SetSandMound(8);
            }
            else if (LoadValueNormalized <= 0.94)
            {
                SetSandMound(9);
            }
            else if (LoadValueNormalized <= 1)
            {
                SetSandMound(10);
            }
            else if (LoadValueNormalized <= 1.1)
            {
                SetSandMound(11);
            }
            else
            {
                SetSandMound(12);
            }
        }

        #endregion

        #region GETTERS

        public float GetCurrentLoad()
        {
            // Scales the normalized load by the mass span, e.g. load 0.5 with loadedMass 30000 and
            // unloadedMass 10000 gives 10000.
            return ObjectUtil.IsNotNull(_variableCargo) ? _variableCargo.load * (_variableCargo.loadedMass - _variableCargo.unloadedMass) : 0.0f;
        }

        public float GetOptimalLoadInTons()
        {
            // The optimal load divided by 1000, e.g. 25000 gives 25.
            return GetOptimalLoad() / 1000;
        }

        public float GetOptimalLoad()
        {
            return dumperLoadParameters.optimalLoadWeight;
        }

        #endregion

        #region CARGA/DESCARGA FSX_193(VFX)

        /// <summary>
        /// Each system is used only if assigned, and started only if not already emitting, so calls
        /// on consecutive frames don't restart it.
        /// </summary>
        private void PlayParticles()
        {
            if (dumperVPPDescriptor.fxParticlesEmptiyingSmoke)
            {
                if (!dumperVPPDescriptor.fxParticlesEmptiyingSmoke.isEmitting)
                {
                    dumperVPPDescriptor.fxParticlesEmptiyingSmoke.Play();
                }
            }

            if (dumperVPPDescriptor.fxParticlesEmptiyingStones)
            {
                if (!dumperVPPDescriptor.fxParticlesEmptiyingStones.isEmitting)
                {
                    dumperVPPDescriptor.fxParticlesEmptiyingStones.Play();
                }
            }

            if (dumperVPPDescriptor.fxParticlesAmbiental)
            {
                if (!dumperVPPDescriptor.fxParticlesAmbiental.isEmitting)
                {
                    dumperVPPDescriptor.fxParticlesAmbiental.Play();
                }
            }
        }

        /// <summary>
        /// Stops a system only if it is assigned and currently playing.
        /// </summary>
        private void StopParticles()
        {
            if (dumperVPPDescriptor.fxParticlesEmptiyingSmoke)
            {
                if (dumperVPPDescriptor.fxParticlesEmptiyingSmoke.isPlaying)
                {
                    dumperVPPDescriptor.fxParticlesEmptiyingSmoke.Stop();
                }
            }

            if (dumperVPPDescriptor.fxParticlesEmptiyingStones)
            {
                if (dumperVPPDescriptor.fxParticlesEmptiyingStones.isPlaying)
                {
                    dumperVPPDescriptor.fxParticlesEmptiyingStones.Stop();
                }
            }
        }

        #endregion

        /// <summary>
        /// Cancels any pending delayed particle stop.
        /// </summary>
        public override void Shutdown()
        {
            StopAllCoroutines();
        }

        public int GetParamID()
        {
            return 0;
        }
    }
}
