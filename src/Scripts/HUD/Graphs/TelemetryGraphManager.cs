/*
 * Samples telemetry once a second into channels for a graph, and writes current values into text
 * fields. Subclasses declare channels and text bindings in CreateChannels, which Update calls once
 * on its first run. Each channel keeps a rolling buffer of at most MaxSamples values, dropping the
 * oldest. A value the telemetry service cannot supply is skipped for that second, so different
 * channels' buffers can differ in length.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class TelemetryGraphManager : MonoBehaviour
    {
        public class Channel
        {
            public Color Color;
            public TelemetryId Id;
            public bool SecondaryAxis;
            public bool Visible = true;
            public readonly List<float> Samples = new List<float>();
        }

        /// <summary>
        /// At one sample a second, 600 samples cover ten minutes.
        /// </summary>
        public const int MaxSamples = 600;

        [Inject]
        protected ITelemetryService _telemetryService;

        protected readonly List<Channel> channels = new List<Channel>();

        private readonly List<KeyValuePair<Text, TelemetryId>> values = new List<KeyValuePair<Text, TelemetryId>>();

        private bool created;

        private float nextSample;

        public IList<Channel> Channels => channels;

        protected abstract void CreateChannels();

        protected void AddChannel(Color color, TelemetryId id, bool secondaryAxis)
        {
            channels.Add(new Channel { Color = color, Id = id, SecondaryAxis = secondaryAxis });
        }

        protected void AddValue(Text text, TelemetryId id)
        {
            values.Add(new KeyValuePair<Text, TelemetryId>(text, id));
        }

        /// <summary>
        /// Out-of-range indices are ignored, including every index before CreateChannels has run.
        /// </summary>
        protected void ShowChannel(int index, bool visible)
        {
            if (index >= 0 && index < channels.Count)
            {
                channels[index].Visible = visible;
            }
        }

        protected virtual void Update()
        {
            // CreateChannels runs before the service check, so it also runs when no telemetry
            // service was injected.
            if (!created)
            {
                created = true;
                CreateChannels();
            }

            if (_telemetryService == null || Time.time < nextSample)
            {
                return;
            }

            // The next sample is scheduled from the current time, not from the previous due time,
            // so each interval can exceed one second by up to one frame.
            nextSample = Time.time + 1f;
            foreach (Channel channel in channels)
            {
                if (_telemetryService.TryGetValue(channel.Id, out float value))
                {
                    // Once the buffer is full, RemoveAt(0) shifts all 599 remaining samples on
                    // every sample.
                    if (channel.Samples.Count == MaxSamples)
                    {
                        channel.Samples.RemoveAt(0);
                    }
                    channel.Samples.Add(value);
                }
            }

            foreach (KeyValuePair<Text, TelemetryId> value in values)
            {
                if (value.Key != null && _telemetryService.TryGetValue(value.Value, out float current))
                {
                    // Invariant culture with one decimal, so 3.14159 shows as 3.1 with a dot
                    // whatever the system locale.
                    value.Key.text = current.ToString("0.0", CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
