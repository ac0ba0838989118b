/*
 * Keeps the user's current breathalyzer and tiredness levels. When asked to, Init reads both from
 * the exercise's original parameters, matching names case-insensitively and ignoring missing or
 * unparseable values. Afterwards, each level can be set directly or stepped up or down one at a
 * time, clamped at the ends of its enum.
 */
using System;
using UnityEngine;

namespace TellaDor.Services
{
    public class UserBehavior : MonoBehaviour
    {
        private const string BreathalyzerParam = "BREATHALYZER_LEVEL";
        private const string TirednessParam = "TIREDNESS_LEVEL";

        public BreathalyzerLevel Breathalyzer { get; private set; }
        public TirednessLevel Tiredness { get; private set; }

        public void Init(IContextService contextService, bool applyExerciseLevels)
        {
            var parameters = contextService.OriginalExerciseParameteres;
            // Without applyExerciseLevels, or without parameters, both levels keep their defaults,
            // which are NONE.
            if (!applyExerciseLevels || parameters == null)
            {
                return;
            }

            if (parameters.TryGetValue(BreathalyzerParam, out var breathalyzer) && Enum.TryParse(breathalyzer, true, out BreathalyzerLevel breathalyzerLevel))
            {
                ApplyBreathalyerLevel(breathalyzerLevel);
            }

            if (parameters.TryGetValue(TirednessParam, out var tiredness) && Enum.TryParse(tiredness, true, out TirednessLevel tirednessLevel))
            {
                ApplyTirednessLevel(tirednessLevel, true);
            }
        }

        public void ApplyBreathalyerLevel(BreathalyzerLevel level)
        {
            Breathalyzer = level;
        }

        public void ApplyNextBreathalyerLevel(bool nextLevel)
        {
            Breathalyzer = Step(Breathalyzer, nextLevel);
        }

        public void ApplyTirednessLevel(TirednessLevel level, bool immediate)
        {
            Tiredness = level;
        }

        public void ApplyNextTirednessLevel(bool nextLevel)
        {
            Tiredness = Step(Tiredness, nextLevel);
        }

        private static T Step<T>(T level, bool up) where T : struct, Enum
        {
            var levels = (T[])Enum.GetValues(typeof(T));
            // Example: Tiredness HIGH stepped up gives index 3, which is clamped back to 2, so it
            // stays HIGH; NONE stepped down gives -1, which is clamped to 0.
            int index = Array.IndexOf(levels, level) + (up ? 1 : -1);
            return levels[Mathf.Clamp(index, 0, levels.Length - 1)];
        }
    }
}
