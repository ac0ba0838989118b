/*
 * Four graph managers build on TelemetryGraphManager. Each one registers coloured telemetry
 * channels in CreateChannels and hooks its UI toggles in Start, so that flipping a toggle shows or
 * hides one channel. The handlers pass fixed indices (0, 1, 2) that match the order of the
 * AddChannel calls, so keep the two in step when adding or reordering channels. Only the emissions
 * channels pass true as the third AddChannel argument. The fuel managers also bind a Text label to
 * the average consumption id through AddValue.
 */
namespace TellaDor.HUD
{
    using UnityEngine;
    using UnityEngine.UI;

    using TellaDor.Services.Telemetry;

    /// <summary>
    /// Each pedal (brake, accelerator, clutch) gets one toggle and one channel.
    /// </summary>
    class CarPedalsGraphManager : TelemetryGraphManager
    {
        /// <summary>
        /// Each field is cast with `as Toggle` before use, so it must hold a Toggle; any other
        /// Selectable gives null and Start throws.
        /// </summary>
        public Selectable BrakeToggle;
        public Selectable AcceleratorToggle;
        public Selectable ClutchToggle;

        void Start()
        {
            (BrakeToggle as Toggle).onValueChanged.AddListener(OnBrakeValueChanged);
            (AcceleratorToggle as Toggle).onValueChanged.AddListener(OnAcceleratorValueChanged);
            (ClutchToggle as Toggle).onValueChanged.AddListener(OnClutchValueChanged);
        }

        /// <summary>
        /// The status argument is not used; the handler reads isOn back from the toggle, which
        /// holds the same value when the event fires.
        /// </summary>
        private void OnBrakeValueChanged(bool status)
        {
            ShowChannel(0, (BrakeToggle as Toggle).isOn);
        }

        private void OnAcceleratorValueChanged(bool status)
        {
            ShowChannel(1, (AcceleratorToggle as Toggle).isOn);
        }

        private void OnClutchValueChanged(bool status)
        {
            ShowChannel(2, (ClutchToggle as Toggle).isOn);
        }

        /// <summary>
        /// Red brake, green gas and yellow clutch are added in that order, giving the positions 0,
        /// 1 and 2 that the three handlers pass to ShowChannel.
        /// </summary>
        protected override void CreateChannels()
        {
            AddChannel(Color.red, TelemetryId.BrakePedal, false);
            AddChannel(Color.green, TelemetryId.GasPedal, false);
            AddChannel(Color.yellow, TelemetryId.ClutchPedal, false);
        }   
    }

    class ConsumptionEmissionsGraphManager : TelemetryGraphManager
    {
        public Selectable AverageFuelToggle;
        // any vez que se diga Flujo de combustible se refiere a flujo de consumo de combustible
        public Selectable FuelToggle;
        public Selectable EmissionToggle;

        /// <summary>
        /// Label that AddValue in CreateChannels binds to the average fuel consumption telemetry.
        /// </summary>
        public Text AverageFuelText;

        void Start()
        {
            (AverageFuelToggle as Toggle).onValueChanged.AddListener(OnAverageFuelValueChanged);
            (FuelToggle as Toggle).onValueChanged.AddListener(OnFuelValueChanged);
            (EmissionToggle as Toggle).onValueChanged.AddListener(OnEmissionValueChanged);
        }

        private void OnAverageFuelValueChanged(bool status)
        {
            ShowChannel(0, (AverageFuelToggle as Toggle).isOn);
        }

        private void OnFuelValueChanged(bool status)
        {
            ShowChannel(1, (FuelToggle as Toggle).isOn);
        }

        private void OnEmissionValueChanged(bool status)
        {
            ShowChannel(2, (EmissionToggle as Toggle).isOn);
        }
        
        protected override void CreateChannels()
        {
            AddChannel(Color.blue, TelemetryId.AverageFuelConsumption, false);
            AddChannel(Color.yellow, TelemetryId.FuelConsumption, false);
            // Emissions is the only channel in this manager added with true as the third argument.
            AddChannel(Color.red, TelemetryId.Emissions, true);

            AddValue(AverageFuelText, TelemetryId.AverageFuelConsumption);
        }
    }

    /// <summary>
    /// Same toggle layout as ConsumptionEmissionsGraphManager, but both fuel channels and the label
    /// read the km-per-liter telemetry ids.
    /// </summary>
    class ConsumptionInKmPerLeterEmissionsGraphManager : TelemetryGraphManager
    {
        public Selectable AverageFuelToggle;
        // any vez que se diga Flujo de combustible se refiere a flujo de consumo de combustible
        public Selectable FuelToggle;
        public Selectable EmissionToggle;

        public Text AverageFuelText;

        void Start()
        {
            (AverageFuelToggle as Toggle).onValueChanged.AddListener(OnAverageFuelValueChanged);
            (FuelToggle as Toggle).onValueChanged.AddListener(OnFuelValueChanged);
            (EmissionToggle as Toggle).onValueChanged.AddListener(OnEmissionValueChanged);
        }

        private void OnAverageFuelValueChanged(bool status)
        {
            ShowChannel(0, (AverageFuelToggle as Toggle).isOn);
        }

        private void OnFuelValueChanged(bool status)
        {
            ShowChannel(1, (FuelToggle as Toggle).isOn);
        }

        private void OnEmissionValueChanged(bool status)
        {
            ShowChannel(2, (EmissionToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            AddChannel(Color.blue, TelemetryId.AverageFuelConsumptionInKmPerLiter, false);
            AddChannel(Color.yellow, TelemetryId.FuelConsumptionInKmPerLiter, false);
            AddChannel(Color.red, TelemetryId.Emissions, true);

            AddValue(AverageFuelText, TelemetryId.AverageFuelConsumptionInKmPerLiter);
        }
    }

    /// <summary>
    /// Channels are created only for toggles whose GameObjects are active in the hierarchy when
    /// CreateChannels runs, so the emissions channel index can shift.
    /// </summary>
    public class LogSimConsumptionEmissionsGraphManager : TelemetryGraphManager
    {
        // any vez que se diga Flujo de combustible se refiere a flujo de consumo de combustible
        public Selectable FuelToggle;
        public Selectable EmissionToggle;

        void Start()
        {
            (FuelToggle as Toggle).onValueChanged.AddListener(OnFuelValueChanged);
            (EmissionToggle as Toggle).onValueChanged.AddListener(OnEmissionValueChanged);
        }

        private void OnFuelValueChanged(bool status)
        {
            ShowChannel(0, (FuelToggle as Toggle).isOn);
        }

        /// <summary>
        /// Holds the index used for emissions; CreateChannels overwrites it, and 1 is the default
        /// until then.
        /// </summary>
        private int emissionChannel = 1;

        private void OnEmissionValueChanged(bool status)
        {
            ShowChannel(emissionChannel, (EmissionToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            // Worked example: with the fuel toggle active, fuel is channel 0 and emissions is
            // channel 1; with it inactive, no fuel channel is added and emissions becomes channel
            // 0. This line must stay in step with the two conditional AddChannel calls below.
            emissionChannel = FuelToggle.gameObject.activeInHierarchy ? 1 : 0;
            if (FuelToggle.gameObject.activeInHierarchy)
                AddChannel(Color.cyan, TelemetryId.FuelConsumptionLiterHour, false);

            // The emissions channel is added only while its toggle is active; if neither toggle is
            // active, no channel exists.
            if (EmissionToggle.gameObject.activeInHierarchy)
                AddChannel(Color.red, TelemetryId.Emissions, true);
        }
    }
}
