/*
 * Keeps the set of causes that are active right now. On the update where the drive train starts
 * working, it copies them into a start set. IsFailing reports that start set, which empties on the
 * first update with the drive train stopped.
 */
using System.Collections.Generic;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The causes of a wrong start (hand accelerator up, auto idle on, hydraulics unlocked): those on when the engine
    // starts are its failure until it stops
    public class ExcavatorIgnitionFailureComponent : BaseVehicleComponent, IExcavatorIgnitionFailure
    {
        private readonly HashSet<ExcavatorIgnitionFailure.Cause> _causes = new HashSet<ExcavatorIgnitionFailure.Cause>();
        /// <summary>
        /// Causes latched at start. A cause cleared later, while the engine runs, stays here until
        /// the engine stops.
        /// </summary>
        private readonly HashSet<ExcavatorIgnitionFailure.Cause> _atStart = new HashSet<ExcavatorIgnitionFailure.Cause>();
        private DriveTrainController _driveTrain;
        private bool _wasWorking;

        public bool IsFailing => _atStart.Count > 0;

        public override void InjectDependencies(IContainer container)
        {
            _driveTrain = container.GetVehicleComponent<DriveTrainController>();
        }

        public void SetIgnitionFailure(ExcavatorIgnitionFailure.Cause cause, bool isBlocked, float accelValue = 0f)
        {
            // The set ignores a cause added twice and a removal of a cause that is absent.
            if (isBlocked)
                _causes.Add(cause);
            else
                _causes.Remove(cause);
        }

        public override void OnUpdate()
        {
            bool working = _driveTrain.IsWorking();
            // Only the start edge copies causes. A cause set after the engine is already working
            // leaves IsFailing unchanged until the next start.
            if (working && !_wasWorking)
                _atStart.UnionWith(_causes);
            else if (!working)
                _atStart.Clear();
            _wasWorking = working;
        }
    }
}
