/*
 * InitializeInScene empties the history's infraction and breakdown logs and sets both point counts
 * to the infraction service's security plus efficiency maxima. It then subscribes to infractions,
 * point updates and the main vehicle's breakdowns. Each infraction becomes an entry in the
 * infraction log, each point update replaces CurrentPoints, and each breakdown is logged with the
 * exercise clock's time. The injected fields must be filled before InitializeInScene runs.
 */
using TellaDor.EventLog;
using TellaDor.Serialization;
using TellaDor.Services.Infraction;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.Services
{
    // The driver's targets of the exercise (the pedals' and the speedometer's ranges) and the points kept; no file of
    // the program sets a target, so none changes. The points are the infraction service's, and the exercise's history
    // (EventHistoryLogger) keeps its infractions and the machine's breakdowns, which the exercise's result reads.
    public class DriverTargetService : IDriverTargetService
    {
        /// <summary>
        /// Keys under which OnTargetChange reports a target.
        /// </summary>
        public enum TargetKey
        {
            Speedometer,
            Accelerator,
            Clutch,
            Brake,
        }

        [Inject] private EventHistoryLogger _history;
        [Inject] private ExerciseTimeManager _time;
        [Inject] private IInfractionService _infractions;
        [Inject] private IVehicleService _vehicles;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event System.Action<TargetKey, ITargetValue> OnTargetChange;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public int MaxPoints { get; private set; }

        public int CurrentPoints { get; private set; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _history.infractionHistoryLog.Clear();
            _history.breakdownHistoryLog.Clear();
            // For example, 60 security and 40 efficiency points give 100 for both the maximum and
            // the current count.
            MaxPoints = CurrentPoints = _infractions.SecurityMaxPoints + _infractions.EfficiencyMaxPoints;
            _infractions.SubscribeAnyInfraction(OnInfraction);
            _infractions.SubscribeInfractionPoints(OnInfractionPoints);
            // With no main vehicle, or no breakdown controller on it, breakdowns are simply not
            // logged.
            IBreakdownController breakdowns = _vehicles.MainVehicle?.GetComponentInVehicle<IBreakdownController>();
            if (breakdowns != null)
            {
                breakdowns.OnBrokendown += OnBrokendown;
            }

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void OnInfraction(InfractionEventData infraction)
        {
            // The code is the infraction id padded to three digits, so id 7 becomes "007".
            _history.infractionHistoryLog.Add(new HistoryLog
            {
                Code = ((int)infraction.Id).ToString("000"), Time = infraction.Time, Category = infraction.Category.ToString(), Points = infraction.Points
            });
        }

        private void OnInfractionPoints(InfractionPointsData points)
        {
            // The latest totals replace the count; nothing is accumulated here.
            CurrentPoints = points.CurrentSecurityPoints + points.CurrentEfficiencyPoints;
        }

        private void OnBrokendown(Breakdown breakdown)
        {
            // The time comes from the exercise clock when the event arrives.
            _history.breakdownHistoryLog.Add(new EventHistory { Code = breakdown.Id.ToString(), Time = _time.GetCurrentTime() });
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }
    }
}
