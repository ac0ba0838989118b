/*
 * Replay record of the environment: daytime, weather, two intensities, wind direction, and an
 * on/off state per modifier. A record is built from a live configuration, copied from a previous
 * record, or read from a stream. Equals compares every field, modifiers included, while the hash
 * and ToString use only a subset of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayEnvironmentData : ReplayBaseData
    {
        public EnvironmentParams.TDaytime Daytime;
        public EnvironmentParams.TWeather Weather;
        public EnvironmentParams.TIntensity Intensity;
        public EnvironmentParams.TIntensity IntensityWind;
        public EnvironmentParams.TDirection DirectionWind;
        /// <summary>
        /// One flag per modifier; the configuration constructor fills an entry for every TModifier
        /// value.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState = new Dictionary<EnvironmentParams.TModifier, bool>();

        public ReplayEnvironmentData()
        {
        }

        public ReplayEnvironmentData(ReplayEnvironmentData previous)
        {
            Daytime = previous.Daytime;
            Weather = previous.Weather;
            Intensity = previous.Intensity;
            IntensityWind = previous.IntensityWind;
            DirectionWind = previous.DirectionWind;
            // A new dictionary, so changing this record's states leaves the previous record's
            // states intact.
            CurrentModifierEventsState = new Dictionary<EnvironmentParams.TModifier, bool>(previous.CurrentModifierEventsState);
        }

        public ReplayEnvironmentData(IEnvironmentConfiguration configuration)
        {
            Daytime = configuration.CurrentDaytime;
            Weather = configuration.CurrentWeather;
            Intensity = configuration.CurrentIntensity;
            IntensityWind = configuration.CurrentIntensityWind;
            DirectionWind = configuration.CurrentDirectionWind;
            foreach (EnvironmentParams.TModifier modifier in Enum.GetValues(typeof(EnvironmentParams.TModifier)))
            {
                // A modifier counts as applied when an applied entry's type name, with underscores
                // removed, equals the modifier's name; for example, an applied type named A_B
                // marks modifier AB.
                CurrentModifierEventsState[modifier] = configuration.ModifiersApplied
                    .Any(applied => applied.ModifierType.ToString().Replace("_", "") == modifier.ToString());
            }
        }

        public override void Read(BinaryReader reader)
        {
            Daytime = (EnvironmentParams.TDaytime)reader.ReadInt32();
            Weather = (EnvironmentParams.TWeather)reader.ReadInt32();
            Intensity = (EnvironmentParams.TIntensity)reader.ReadInt32();
            IntensityWind = (EnvironmentParams.TIntensity)reader.ReadInt32();
            DirectionWind = (EnvironmentParams.TDirection)reader.ReadInt32();
            // Entries are added to the dictionary, which is not cleared first, so states already
            // present and absent from the stream survive a Read.
            for (short count = reader.ReadInt16(); count > 0; count--)
            {
                CurrentModifierEventsState[(EnvironmentParams.TModifier)reader.ReadInt32()] = reader.ReadBoolean();
            }
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((int)Daytime);
            writer.Write((int)Weather);
            writer.Write((int)Intensity);
            writer.Write((int)IntensityWind);
            writer.Write((int)DirectionWind);
            // The layout is five 32-bit ints, a 16-bit count, then a 32-bit key and a one-byte
            // flag per modifier; Read expects that exact order.
            writer.Write((short)CurrentModifierEventsState.Count);
            foreach (KeyValuePair<EnvironmentParams.TModifier, bool> state in CurrentModifierEventsState)
            {
                writer.Write((int)state.Key);
                writer.Write(state.Value);
            }
        }

        public override bool Equals(object obj)
        {
            // With equal counts and unique keys, finding no pair of data missing here means both
            // records hold the same keys with the same flags.
            return obj is ReplayEnvironmentData data && data.Daytime == Daytime && data.Weather == Weather && data.Intensity == Intensity
                && data.IntensityWind == IntensityWind && data.DirectionWind == DirectionWind
                && data.CurrentModifierEventsState.Count == CurrentModifierEventsState.Count
                && !data.CurrentModifierEventsState.Except(CurrentModifierEventsState).Any();
        }

        public override int GetHashCode()
        {
            // Uses only daytime and weather, which equal records share, so the hash agrees with
            // Equals.
            return (int)Daytime ^ (int)Weather;
        }

        public override string ToString()
        {
            // Leaves out the modifier states.
            return Daytime + ", " + Weather + " " + Intensity + ", wind " + IntensityWind + " " + DirectionWind;
        }
    }
}
