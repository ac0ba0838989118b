/*
 * Detects harsh driving from the sensor's normalized local acceleration. Each frame weights the
 * absolute longitudinal (z) and lateral (x) parts, adds them and compares the sum with a
 * discomfort threshold. The resulting boolean is fed to a FilteredSignalEdge: its OnHigh event
 * fires the infraction, while IsInfringing reports the edge's RawSignal.
 */
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

public class AggressiveDriving : InfractionMonobehaviour {
    /// <summary>
    /// Example with these defaults: z of 0.8 and x of 0.5 give 21*0.8 + 16*0.5 = 16.8 + 8 = 24.8,
    /// which is above 20, so that frame counts as high.
    /// </summary>
    [SerializeField] private float longAccCoeff = 21f, latAccCoeff = 16f, discomfortThreshold = 20f;
    private ISensorController sensor = null;

    [Inject] protected TellaDor.Configuration.IConfiguration _configuration;

    private IVehicleService vehicleService = null;
    private FilteredSignalEdge flankedAggressiveDriving;

    [Inject]
    private void Inject(IVehicleService vehicleService) {
        this.vehicleService = vehicleService;
    }


    public override void Init() {
        float aux;
        // The configured threshold replaces the serialized one only when the key is found.
        if (_configuration.TryGetValue("Configuration_Agressive_Driving_Threshold", out aux))
        {
            discomfortThreshold = aux;
        }
        sensor = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
        flankedAggressiveDriving = new FilteredSignalEdge(0.1f, 0.1f);
        flankedAggressiveDriving.OnHigh += OnAggressiveDrivingDetected;
        _initialized = true;
    }

    private void OnAggressiveDrivingDetected() {
        FireInfractionEvent();
    }

    private void Update() {
        if (!_initialized) {
            return;
        }
        float longAcc = longAccCoeff * Mathf.Abs(sensor.LocalAccelerationNormalized.z);
        float latAcc = latAccCoeff * Mathf.Abs(sensor.LocalAccelerationNormalized.x);

        bool high = longAcc + latAcc > discomfortThreshold;
        flankedAggressiveDriving.Update(high);
    }

    public override bool IsInfringing() {
        return flankedAggressiveDriving != null && flankedAggressiveDriving.RawSignal;
    }

    public override void Dispose() {
        // The edge object is created in Init, so the handler is removed only if Init has run.
        if (_initialized) {
            flankedAggressiveDriving.OnHigh -= OnAggressiveDrivingDetected;
        }
        base.Dispose();
    }
}
