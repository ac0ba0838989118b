/*
 * Manages the infraction components for an exercise. InitializeInScene selects them from the
 * children of a factory-created Infractions object, disposes the rest, and assigns exercise points
 * and max points. It then waits for the orchestrator's load-complete event to register, activate
 * and Init each selected component. Each infraction event becomes an InfractionEventData, is
 * deducted from the security or efficiency score, is broadcast to other network peers and is
 * raised to local subscribers. Vehicle respawns hide the components and show them again two
 * seconds after spawning completes; OnExerciseEndInScene unhooks and disposes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Perception;
using TellaDor.Configuration;
using TellaDor.FSM;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.SceneryService;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction {
    public class InfractionService : AbstractService, IInfractionService {
        /// <summary>
        /// Set only from exercise points; when those are missing they stay 0, and the max-points
        /// network reply reports that.
        /// </summary>
        public int SecurityMaxPoints { get; set; }
        public int EfficiencyMaxPoints { get; set; }

        /// <summary>
        /// Start equal to the max and drop by each infraction's Points; nothing here clamps them,
        /// so they can go below zero.
        /// </summary>
        public int SecurityCurrentPoints { get; private set; }
        public int EfficiencyCurrentPoints { get; private set; }

        [Inject] private VehicleDynamics.IVehicleService vehicleService = null;
        [Inject] private ISceneryService _sceneryService;
        [Inject] private IOrchestrator orchestrator;
        [Inject] private IConfiguration _configuration;
        [Inject] private IFactory<Infractions> _infractionFactory;
        [Inject] private INetworkMessageService _netMessage;
        [Inject] private ExerciseTimeManager _smkTime;
        [Inject] protected IContextService _contextService;
        [Inject] protected ICoroutineService _coroutineService;

        /// <summary>
        /// Keyed by infraction id and filled only in InitInfractionList, so it stays empty until
        /// the load-complete event.
        /// </summary>
        private Dictionary<InfractionId, IInfraction> _infractions = new Dictionary<InfractionId, IInfraction>();
        private Infractions infractions;
        private InfractionData[] exerciseInfractions;
        /// <summary>
        /// May be a lazy LINQ query from GetFilteredInfractions that is re-evaluated on each
        /// enumeration; it yields the same component objects, so Points assigned to them persist.
        /// </summary>
        private IEnumerable<IInfraction> _filteredInfractions;
        /// <summary>
        /// Created on the first infraction and reused, with AddData refreshing its content before
        /// each send.
        /// </summary>
        private InfractionNetMessage _infractionMessage;
        private InfractionPointsNetMessage _infractionPointsMessage;

        private bool _displayInfractions;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private event Action<InfractionEventData> OnAnyInfraction;
        private event Action<InfractionPointsData> OnInfractionPoints;

        /// <summary>
        /// Counts of fired events per category; reset in InitializeInScene and read by
        /// Count(Category).
        /// </summary>
        private int _securityErrorsCount;
        private int _efficiencyErrorsCount;

        /// <summary>
        /// Each id is formatted as a three-digit zero-padded string, for example 36 becomes "036",
        /// to compare with exercise infraction IDs. If the exercise lists any of them, the
        /// component with id 032 is also selected.
        /// </summary>
        private string[] variantCollision = {(36).ToString("000"), (33).ToString("000"), (38).ToString("000"), (37).ToString("000"), (317).ToString("000"), (361).ToString("000"), (362).ToString("000"), (249).ToString("000"), (416).ToString("000"), (418).ToString("000"), (415).ToString("000"), (417).ToString("000"), (420).ToString("000"), (419).ToString("000"),(427).ToString("000") };
        /// <summary>
        /// Same scheme for a single id, whose presence pulls in the component with id 428.
        /// </summary>
        private string[] forbiddenContact = { (429).ToString("000") };

        public InfractionService(ServiceHelper serviceHelper) : base(serviceHelper) {
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {
            if (CheckInstance()) {
                // A second call reports ALREADY_INITIALIZED through OnServiceFailed and changes
                // nothing else.
                OnServiceFailed?.Invoke(this, ServiceError.ERROR_SERVICE_INITIALIZATION, (int)ExceptionCode.ALREADY_INITIALIZED, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            _securityErrorsCount = 0;
            _efficiencyErrorsCount = 0;

            // GetFilteredInfractions reads this object's children, so it must be created and
            // initialized first.
            infractions = _infractionFactory.Create();
            infractions.Initialize();
            exerciseInfractions = _contextService.ExerciseInfractions;
            _filteredInfractions = GetFilteredInfractions();

            // Points come from exercise data only; in free practice each component keeps its own
            // Points value.
            if (exerciseInfractions != null)
            {
                AddedInfractionPointsToFilteredInfractions();
            }
            _configuration.TryGetValue(CfgPropertyId.Product_InfractionsNotification, out _displayInfractions);


            // Registration and activation are deferred to load completion rather than done here.
            orchestrator.OnLoadComplete += StartInfractionService;
            vehicleService.OnStartSpawn += OnStartVehicleSpawned;
            vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;

            InitializeMaxPoints();

            // From here peers can request the max points; the reply uses SecurityMaxPoints and
            // EfficiencyMaxPoints.
            _netMessage.RegisterServerMessageHandler(NetMessageType.INFRACTION_MAXPOINTS_REQUEST, OnInfractionMaxPointsRequested);

            NotifyIsReady();
        }

        private  void InitializeMaxPoints() {
            // Both strings must be present; otherwise neither max nor current points are set.
            if (_contextService.ExercisePoints?.EfficiencyPoints == null || _contextService.ExercisePoints?.SecurityPoints == null) {
                return;
            }

            // int.Parse throws on non-numeric text. Example: "100" sets both the max and current
            // efficiency points to 100.
            EfficiencyMaxPoints = EfficiencyCurrentPoints = int.Parse(_contextService.ExercisePoints.EfficiencyPoints);
            SecurityMaxPoints = SecurityCurrentPoints = int.Parse(_contextService.ExercisePoints.SecurityPoints);
        }

        private void AddedInfractionPointsToFilteredInfractions()
        {
            foreach (IInfraction infraction in _filteredInfractions)
            {
                foreach (InfractionData item in exerciseInfractions) {
                    // The ID string is parsed as an integer, so "036" matches id 36. Entries with
                    // null Points are skipped, and a later match overwrites an earlier one.
                    if (item.Points != null && Int32.Parse(item.ID) == (int)infraction.infractionId)
                    {
                        infraction.Points = Int32.Parse(item.Points);
                    }
                }
            }
        }
        
        private void OnStartVehicleSpawned() {
            // Only components already registered by InitInfractionList are hidden; inactive
            // objects do not run Update during the spawn.
            foreach (var infraction in _infractions.Values)
            {
                if (infraction is InfractionMonobehaviour)
                {
                    (infraction as InfractionMonobehaviour).gameObject.SetActive(false);
                }
            }
        }

        private void OnCompletedVehicleSpawned() {
            // Started through the coroutine service with this service as owner, so FinalizeInScene
            // can stop it.
            _coroutineService.StartCoroutine(this, DelayCoroutiene());
        }

        private IEnumerator<float> DelayCoroutiene() {
            yield return CoroutineUtils.WaitForSeconds(2f);
            foreach (var infraction in _infractions.Values) {
                if (infraction is InfractionMonobehaviour) {
                    (infraction as InfractionMonobehaviour).gameObject.SetActive(true);
                }
            }
        }

        private void StartInfractionService() {
            // Removes itself so that a later load-complete does not register the same ids again,
            // which would make Dictionary.Add throw.
            orchestrator.OnLoadComplete -= StartInfractionService;
            InitInfractionList();
        }

        public void FinalizeInScene() {
            _infractions.Clear();
            _infractions = null;
            
            // Also stops a pending two-second reactivation.
            _coroutineService.StopAllCoroutines(this);
        }

        private void InitInfractionList() {
            // Order matters: the handler and dictionary entry come first, FSM actions are injected
            // before the object is activated, and Init runs last, once the component is live.
            foreach (var infraction in _filteredInfractions) {
                infraction.OnInfraction += OnInfraction;
                _infractions.Add(infraction.infractionId, infraction);

                // The cast holds because every filtered item comes from
                // GetComponentsInChildren<InfractionMonobehaviour>.
                GameObject child = (infraction as InfractionMonobehaviour).gameObject;

                FsmInjector injector = child.GetComponent<FsmInjector>();
                if (injector != null) {
                    injector.InjectFsmActions();
                }

                child.SetActive(true);
                infractions.InfractionsTypeCount++;
                infractions.AddInfractionEnabled(infraction.infractionId);
                infraction.Init();
            }
        }

        private IEnumerable<IInfraction> GetFilteredInfractions() {

            // Passing true includes inactive children, so disabled components can be selected too.
            InfractionMonobehaviour[] allInfractions = infractions.gameObject.GetComponentsInChildren<InfractionMonobehaviour>(true);

            if (exerciseInfractions != null) {
                // A component is kept when the exercise lists its three-digit ID; for example, a
                // component with id 7 needs "007".
                IEnumerable<IInfraction> inflist = allInfractions.Where(x => exerciseInfractions.Select(inf => inf.ID).Contains(((int)x.infractionId).ToString("000")));
                if (exerciseInfractions.Any(inf => variantCollision.Contains(inf.ID)))
                {
                    if (exerciseInfractions.All(colgen => colgen.ID != (32).ToString("000"))) // aqui ponemos el codigo de la infraccion generica
                    {
                        foreach (var inf in allInfractions) // nos pasamos todas existentes para coger la generica
                        {
                            if (((int)inf.infractionId).ToString("D3") == (32).ToString("D3")) // codigo de la infraccion generica
                            {
                                inflist = inflist.Concat(new[] { inf });
                                break;
                            }
                        }
                    }
                }

                if (exerciseInfractions.Any(inf => forbiddenContact.Contains(inf.ID)))
                {
                    if (exerciseInfractions.All(colgen => colgen.ID != (428).ToString("000"))) // aqui ponemos el codigo de la infraccion generica
                    {
                        foreach (var inf in allInfractions) // nos pasamos todas existentes para coger la generica
                        {
                            if (((int)inf.infractionId).ToString("D3") == (428).ToString("D3")) // codigo de la infraccion generica
                            {
                                inflist = inflist.Concat(new[] { inf });
                                break;
                            }
                        }
                    }
                }

                foreach (var infraction in allInfractions)
                {
                    // Any component whose id is missing from the final list is disposed; each
                    // check re-runs the lazy query.
                    if (!inflist.Any(x => x.infractionId == infraction.infractionId))
                        infraction.Dispose();
                }
                return inflist;
            }
            else {
                // Without exercise data, selection falls back to the vehicle, scenery and default
                // filters.
                return GetFilteredInfractionsByFreePractice(allInfractions);
            }
        }
        
        private IEnumerable<IInfraction> GetFilteredInfractionsByFreePractice(InfractionMonobehaviour[] allInfractions) {
            var trainInfractionFilter = vehicleService.StaticInfo.InfractionFilter;
            var scenerySettingFilter = _configuration.GetSetting<BasicScenerySetting>().InfractionFilter;
            // Loaded from Resources at the configured path; a missing asset, or one of another
            // type, gives null and is then ignored.
            var defaultFilter = UnityEngine.Resources.Load<ScriptableObject>(_configuration.GetValue(CfgPropertyId.Product_Infraction_Filter)) as InfractionFilter;

            // Only when all three filters are missing or empty is every component kept, with none
            // disposed.
            if (ObjectUtil.IsNull(trainInfractionFilter) || !trainInfractionFilter.ApplicableInfractions.Any()) {
                if (ObjectUtil.IsNull(scenerySettingFilter) || !scenerySettingFilter.ApplicableInfractions.Any()) {
                    if (ObjectUtil.IsNull(defaultFilter) || !defaultFilter.ApplicableInfractions.Any()) {
                        return allInfractions;
                    }
                }
            }

            IEnumerable<IInfraction> filteredInfractions = new List<IInfraction>();
            List<InfractionId> mixedFilters = null;
            if (ObjectUtil.IsNotNull(trainInfractionFilter) && trainInfractionFilter.ApplicableInfractions.Any()) {
                mixedFilters = trainInfractionFilter.ApplicableInfractions;
            }
            if (ObjectUtil.IsNotNull(scenerySettingFilter) && scenerySettingFilter.ApplicableInfractions.Any()) {
                // Concat with ToList builds a new list, so the filter's own list is not changed;
                // ids repeated across filters do no harm.
                mixedFilters = ObjectUtil.IsNotNull(mixedFilters) ? mixedFilters.Concat(scenerySettingFilter.ApplicableInfractions).ToList() : scenerySettingFilter.ApplicableInfractions;
            }
            if (ObjectUtil.IsNotNull(defaultFilter) && defaultFilter.ApplicableInfractions.Any()) {
                mixedFilters = ObjectUtil.IsNotNull(mixedFilters) ? mixedFilters.Concat(defaultFilter.ApplicableInfractions).ToList() : defaultFilter.ApplicableInfractions;
            }

            if (mixedFilters == null) {
                return filteredInfractions;
            }

            // Example: filters listing ids 5 and 9 keep components 5 and 9 and dispose every other
            // one; the Contains check stops a component from being added twice.
            foreach (var infMono in allInfractions) {
                if (!mixedFilters.Contains(infMono.infractionId)) {
                    infMono.Dispose();
                }
                else if (!filteredInfractions.Contains(infMono)) {
                    (filteredInfractions as List<IInfraction>).Add(infMono);
                }
            }
            return filteredInfractions;
        }

        private void OnInfraction(IInfraction obj) {
            InfractionEventData eventData = null;

            if (obj.Category == Category.Security) {
                // The description is looked up in the results parameters for this category by the
                // three-digit id string, and the time comes from the exercise clock.
                eventData = new InfractionEventData(
                    obj.infractionId,
                    obj.Category,
                    obj.EventCount,
                    _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals(ParameterKey.RESULTS_SECURITY_ERROR)).GetDescriptionById(((int)obj.infractionId).ToString("000")),
                    _smkTime.GetCurrentTime(),
                    obj.Points
                );
                _securityErrorsCount++;
                // Example: 100 security points and an infraction worth 15 leave 85.
                SecurityCurrentPoints -= obj.Points;
            }
            else if (obj.Category == Category.Efficiency) {
                eventData = new InfractionEventData(
                    obj.infractionId,
                    obj.Category,
                    obj.EventCount,
                    _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals(ParameterKey.RESULTS_EFFICIENCY_ERROR)).GetDescriptionById(((int)obj.infractionId).ToString("000")),
                    _smkTime.GetCurrentTime(),
                    obj.Points
                );
                _efficiencyErrorsCount++;
                EfficiencyCurrentPoints -= obj.Points;
            }

            // Any category other than Security or Efficiency leaves eventData null, so nothing is
            // counted, sent or raised.
            if (ObjectUtil.IsNull(eventData)) {
                return;
            }

            if (ObjectUtil.IsNull(_infractionMessage)) {
                _infractionMessage = new InfractionNetMessage();
            }
            _infractionMessage.AddData((int)eventData.Id, (int)eventData.Category, eventData.LocutionKey, eventData.Time, eventData.Points);
            // Peers get the event first, then the updated totals, then local subscribers are
            // called.
            _netMessage.ServerSendMessageToOthers(NetMessageType.INFRACTION_EVENT, _infractionMessage);

            if (ObjectUtil.IsNull(_infractionPointsMessage)) {
                _infractionPointsMessage = new InfractionPointsNetMessage();
            }
            _infractionPointsMessage.AddData(SecurityCurrentPoints, EfficiencyCurrentPoints);
            _netMessage.ServerSendMessageToOthers(NetMessageType.INFRACTION_POINTS_EVENT, _infractionPointsMessage);

            OnAnyInfraction?.Invoke(eventData);
            OnInfractionPoints?.Invoke(new InfractionPointsData(SecurityCurrentPoints, EfficiencyCurrentPoints));
        }

        private void NotifyIsReady() {
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady)) {
                OnServiceReady(this);
            }
        }

        public int Count(Category category) {
            switch (category) {
                case Category.Security: return _securityErrorsCount;
                // Any category other than Security returns the efficiency count.
                default: return _efficiencyErrorsCount;
            }
        }

        public int Count(InfractionId id) {
            // Throws KeyNotFoundException for an id that InitInfractionList did not register.
            return _infractions[id].EventCount;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback) {
            OnAnyInfraction += callback;
        }

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback) {
            OnAnyInfraction -= callback;
        }

        public void SubscribeInfractionPoints(Action<InfractionPointsData> onInfractionPoints) {
            OnInfractionPoints += onInfractionPoints;
        }

        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> onInfractionPoints) {
            OnInfractionPoints -= onInfractionPoints;
        }

        public void OnExerciseEndInScene() {
            foreach (var on in _infractions) {
                on.Value.OnInfraction -= OnInfraction;
            }

            // Walks every child, not just the registered ones, so it also covers components
            // filtered out earlier.
            foreach (var infraction in infractions.gameObject.GetComponentsInChildren<InfractionMonobehaviour>(true)) {
                infraction.gameObject.SetActive(false);
                infraction.Dispose();
            }

            // The service reports not ready until it is initialized again.
            IsServiceReady = false;

            vehicleService.OnStartSpawn -= OnStartVehicleSpawned;
            vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;
        }

        public void SetDisplayInfractions(bool display)
        {
            _displayInfractions = display;
        }

        public bool GetDisplayInfractions()
        {
            return _displayInfractions;
        }

        private void OnInfractionMaxPointsRequested(NetworkMessage message) {

            // The reply carries the max values, not the current ones, and is sent to the other
            // peers.
            var netMessage = new InfractionPointsNetMessage(
                SecurityMaxPoints,
                EfficiencyMaxPoints
            );
            _netMessage.ServerSendMessageToOthers(NetMessageType.INFRACTION_MAXPOINTS_RESPONSE, netMessage);
        }
    }
}
