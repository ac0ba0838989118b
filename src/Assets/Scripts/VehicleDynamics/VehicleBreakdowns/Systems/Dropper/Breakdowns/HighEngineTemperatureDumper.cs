/*
 * Shows delayed smoke when the engine overheats. Setup builds a hidden smoke effect on the vehicle
 * model, Break starts a coroutine that shows it after a delay, and Repair stops that coroutine and
 * hides the smoke. The creation and coroutine services come from the Inject method, which must
 * have run before Setup and Break. Dispose stops any pending delay.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighEngineTemperatureDumper : DumperBreakdown
	{
        private OverheatingWithFlamesEvent _overheatingWithFlamesEvent;
        
        private GameObject _model;

        /// <summary>
        /// Delay passed to WaitForSeconds before the smoke is shown: 30.
        /// </summary>
        private int _smokeDelay = 30;

        private IGameObjectCreationService _gameObjectCreationService;
        private ICoroutineService _coroutineService;
        
        public override ErrorLevel errorLevel => ErrorLevel.Level_2;
        
        public override Id Id => Id.HighEngineTemperatureDumper; 

        public override string Locution =>"Temperatura alta del motor";

        [Inject]
        private void Inject(IGameObjectCreationService gameObjectCreationService, ICoroutineService coroutineService)
        {
            _gameObjectCreationService = gameObjectCreationService;
            _coroutineService = coroutineService;
        }

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);

            _model = userVehicle.Model3D;
            
            var smoke = _model.GetComponent<OverHeatSmokeDescriptor>();
            
            _overheatingWithFlamesEvent = new OverheatingWithFlamesEvent();
            _overheatingWithFlamesEvent.Init(smoke, _model.transform, _gameObjectCreationService);
        }

        public override void Break()
        {
            base.Break();
            // The coroutine starts even when base.Break returned early, and each call starts
            // another one.
            _coroutineService.StartCoroutine(this, DelaySmoke(_smokeDelay));
        }

        private IEnumerator<float> DelaySmoke(int smokeDelay)
        {
            yield return smokeDelay.WaitForSeconds();
            _overheatingWithFlamesEvent.FireSmokeEvent();
        }

        public override void Repair()
        {
            base.Repair();
            // Stopping all coroutines registered under this instance cancels a pending delay, so
            // no smoke appears after Repair.
            _coroutineService.StopAllCoroutines(this);
            _overheatingWithFlamesEvent.StopSmokeEvent();
        }

        public override void Dispose()
        {
            _coroutineService.StopAllCoroutines(this);
        }
    }
}
