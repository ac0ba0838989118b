/*
 * Watches two ignition faults, each through its own FilteredSignalEdge, and both edges call
 * FireInfractionEvent directly. The first is the engine running while the ignition-failure
 * controller reports failing. The second is ignition blocked while the key is at Ignite and no
 * prelubrication is running. Components are resolved at injection, so the main vehicle's dynamics
 * must already exist then. Init creates both edges and enables Update only when the engine,
 * failure controller and prelubrication components were found. IsInfringing is true when either
 * edge's raw signal is.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ExcavatorWrongIgnitionInfraction : InfractionMonobehaviour
    {

        private IEngine engine;
        private IExcavatorIgnitionFailure ignitionfailureController;
        private IHydraulicsPrelubrication prelub;
        private IIgnitionController ignitionController;


        private FilteredSignalEdge flankedWrongIgnition;
        private FilteredSignalEdge flankedBlockedIgnition;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            // Keeps Update off until Init confirms the components it reads are present.
            enabled = false;
            engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            ignitionfailureController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavatorIgnitionFailure>();
            prelub = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IHydraulicsPrelubrication>();
            ignitionController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }

        public override void Init()
        {

            // Both edges are built before the component check, so IsInfringing can read them even
            // on a vehicle where the component stays disabled.
            flankedWrongIgnition = new FilteredSignalEdge(0, 1);
            flankedWrongIgnition.OnHigh += FireInfractionEvent;
            flankedBlockedIgnition = new FilteredSignalEdge(3, 1);
            flankedBlockedIgnition.OnHigh += FireInfractionEvent;
            // Enabling depends on these three components; without them _initialized stays false
            // and Update does not run.
            if (engine != null && ignitionfailureController != null && prelub != null)
            {
                _initialized = true;
                enabled = true;
            }
        }

        public override bool IsInfringing()
        {
            return (flankedWrongIgnition != null && flankedWrongIgnition.RawSignal) 
                || (flankedBlockedIgnition != null && flankedBlockedIgnition.RawSignal);
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedWrongIgnition.OnHigh -= FireInfractionEvent;
            }

            base.Dispose();
        }

        private void Update()
        {
            var isFaulty = ignitionfailureController.IsFailing;
            var engineIsWorking = engine.IsWorking();
            // True only while the engine reports working and the failure controller reports
            // failing at the same time.
            flankedWrongIgnition.Update(engineIsWorking && isFaulty);

            // Blocked hydraulic infraction is started once the ignition handle activation is requested by the driver
            var isBlocked = ignitionController.IsBlocked;
            // We also need a mechanic to the ignition start request, that's why the two following conditions.
            var ignitionStartRequested = ignitionController.KeyStatus == IgnitionState.Ignite;
            var isPrelubricating = prelub.IsPrelubricating;
            // For example, blocked with the key at Ignite but prelubricating gives false, so no
            // blocked-ignition infraction is raised while prelubrication runs.
            flankedBlockedIgnition.Update(isBlocked && ignitionStartRequested && !isPrelubricating);
        }
    }
}
