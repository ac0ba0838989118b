/*
 * Shows the crane cabin's main session values as text: session time, cargo type, load weight and
 * percent, average cargo height, load cycle count and cargo movement time. Each frame CheckValues
 * reads every telemetry id and caches the last value, rewriting a label only when its value
 * changes and its label is assigned. The cached floats start at 0, so a first reading of 0 is
 * never shown. The two time labels go through SetTimeTextValue for mm:ss formatting.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component responsible for display crane cabin main values.
    /// </summary>
    public class HCOM_PI_SCrane_MainValues : GenericPanelHandlerPI
    {
        private HDES_PI_SCrane_MainValues _descriptor;

        private float timeSession;
        private float loadTypeLifted;
        private float loadWeight;
        private float loadPercent;
        private float loadAverageHeight;
        private float loadCurrHeight;
        private float loadHeights;
        private int heightsCounter;
        private float numberLoadsMoved;
        private float loadMovementTime;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_SCrane_MainValues)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            if (Initialized)
            {
                CheckValues();
            }
        }

        private void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.TimeSession, out value) && ObjectUtil.IsNotNull(_descriptor.sessionTime) && value != timeSession)
            {
                timeSession = value;
                // The label is written from a second read of the same id through GetValue rather
                // than from the value already in hand.
                OnTimeSession(GetValue<float>(TelemetryId.TimeSession));
            }

            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentCargoID, out value) && ObjectUtil.IsNotNull(_descriptor.loadTypeLifted) && value != loadTypeLifted)
            {
                loadTypeLifted = value;
                
                // The cargo id is compared as a float against fixed cases; ids 1 to 4 map to fixed
                // English labels, and any other id leaves the previous label text in place.
                switch (loadTypeLifted)
                {
                    case 1f:
                        _descriptor.loadTypeLifted.text = "CONCRETE PIPE";
                        break;
                    case 2f:
                        _descriptor.loadTypeLifted.text = "CONTAINER";
                        break;
                    case 3f:
                        _descriptor.loadTypeLifted.text = "PALLET BRICKS";
                        break;
                    case 4f:
                        _descriptor.loadTypeLifted.text = "STEEL PLATE";
                        break;
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentLoad, out value) && ObjectUtil.IsNotNull(_descriptor.loadWeight) && value != loadWeight)
            {
                loadWeight = value;
                // The reading is divided by 1000 and given a "t" suffix, so 2500 shows as "2.50t".
                _descriptor.loadWeight.text = (loadWeight / 1000).ToString("F2") + "t";
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentLoadPercent, out value) && ObjectUtil.IsNotNull(_descriptor.loadPercent) && value != loadPercent)
            {
                loadPercent = value;
                _descriptor.loadPercent.text = loadPercent.ToString("F2") + "%";
            }
            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentCargoHeight, out value) && ObjectUtil.IsNotNull(_descriptor.loadAverageHeight) && value != loadCurrHeight)
            {
                // A running mean over changed readings only: the counter and sum grow when the
                // height differs from the last one. Readings 2, 2, 4 count 2 and 4, giving a sum
                // of 6 over 2 samples and "3.00m". A repeated height adds nothing, and nothing
                // resets the sum or counter.
                heightsCounter++;
                
                loadCurrHeight = value;
                loadHeights += loadCurrHeight;
                loadAverageHeight = loadHeights / heightsCounter;
                _descriptor.loadAverageHeight.text = loadAverageHeight.ToString("F2") + "m";
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneCycleId, out value) && value != numberLoadsMoved)
            {
                numberLoadsMoved = value;
                // The cycle id is shown as the count of loads moved, rounded to a whole number.
                _descriptor.numberLoadsMoved.text = numberLoadsMoved.ToString("F0");
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentCargoTime, out value) && ObjectUtil.IsNotNull(_descriptor.loadMovementTime) && value != loadMovementTime)
            {
                loadMovementTime = value;
                OnTime(GetValue<float>(TelemetryId.CraneCurrentCargoTime), _descriptor.loadMovementTime);
            }

        }

        /// <summary>
        /// Update a text view with a time.
        /// </summary>
        /// <param name="data">Time in seconds.</param>
        /// <param name="text">UI Label.</param>
        private void OnTime(float data, TMPro.TextMeshProUGUI text)
        {
            SetTimeTextValue(text, data);
        }

        /// <summary>
        /// Update text view of a session time.
        /// </summary>
        /// <param name="data">Session time.</param>
        private void OnTimeSession(float data)
        {
            SetTimeTextValue(_descriptor.sessionTime, data);
        }

        /// <summary>
        /// Set a time label with formatted seconds.
        /// </summary>
        /// <param name="text">UI Label.</param>
        /// <param name="seconds">Time in seconds.</param>
        internal void SetTimeTextValue(TMPro.TextMeshProUGUI text, float seconds)
        {
            // Minutes come from TotalMinutes truncated to an int and seconds from the Seconds
            // component, so 125 s gives "02:05" and 3725 s gives "62:05"; hours are never split
            // out.
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            text.text = $"{(int) time.TotalMinutes:00}:{(int) time.Seconds:00}";
        }
    }
}
