/*
 * Puts a smoke effect on the vehicle model some seconds after the breakdown starts, and clears it
 * on repair. Zenject fills in the services through Inject before Setup runs, because Setup uses
 * them. Setup builds the smoke event from the model's OverHeatSmokeDescriptor and reads the delay.
 * Break starts a coroutine, owned by this object, that waits and then fires the smoke. Repair and
 * Dispose cancel that coroutine by owner.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.Breakdown
{
    [System.Serializable]
    public class Overheating : Breakdown
    {
        IConfiguration _configuration;
        IGameObjectCreationService _gameObjectCreationService;
        ICoroutineService _coroutineService;

        OverHeatingEvent overHeatingEvent;

        GameObject model;
        int smokeDelay;
        /// <summary>
        /// The delay actually used. It is 0 when the configuration has no value, so the smoke then
        /// fires after a zero-second wait.
        /// </summary>
        int _smokeDelay;

        public override Id Id => Id.Overheating;
        public override string Locution => "Locution_0282";

        [Inject]
        void Inject(IGameObjectCreationService gameObjectCreationService, IConfiguration configuration, ICoroutineService coroutineService)
        {
            _gameObjectCreationService = gameObjectCreationService;
            _configuration = configuration;
            _coroutineService = coroutineService;
        }

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            model = userVehicle.Model3D;
            OverHeatSmokeDescriptor overHeatSmokeDescriptor = model.GetComponent<OverHeatSmokeDescriptor>();
            overHeatingEvent = new OverHeatingEvent();
            overHeatingEvent.Init(overHeatSmokeDescriptor, model.transform, _gameObjectCreationService);

            if (_configuration.TryGetValue("Configuration_OverheatingTime", out smokeDelay))
                _smokeDelay = smokeDelay;
            else
                _smokeDelay = 0;
        }

        public override void Break()
        {
            base.Break();

            // The delay is read once, when Break is called. Passing this as owner lets
            // StopAllCoroutines(this) cancel a wait that is still pending.
            _coroutineService.StartCoroutine(this, DelaySmoke(_smokeDelay));
        }

        public override void Repair()
        {
            base.Repair();

            // Cancelling first stops a pending wait from firing the smoke after StopSmokeEvent has
            // run.
            _coroutineService.StopAllCoroutines(this);
            overHeatingEvent.StopSmokeEvent();
        }

        IEnumerator<float> DelaySmoke(int smokeDelay)
        {
            yield return CoroutineUtils.WaitForSeconds(smokeDelay);
            overHeatingEvent.FireSmokeEvent();
        }

        public override void Dispose()
        {
            _coroutineService.StopAllCoroutines(this);
        }
    }
}
