// Stand-in for More Effective Coroutines: Timing runs IEnumerator<float> coroutines on the frame loop; a yielded float is the Time.time to resume at.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public enum Segment { Update, FixedUpdate, LateUpdate }

    public class Timing : MonoBehaviour
    {
        sealed class Routine
        {
            public IEnumerator<float> coroutine;
            public Segment segment;
            public float resumeAt;
            public int frame;
            public readonly List<Routine> waiters = new List<Routine>();
        }

        static Timing instance;
        static Routine current;
        readonly List<Routine> routines = new List<Routine>();

        public static Timing Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject("Timing Controller");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<Timing>();
                }
                return instance;
            }
        }

        public static float WaitForSeconds(float seconds) => Time.time + seconds;

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, Segment segment = Segment.Update) =>
            Instance.RunCoroutineOnInstance(coroutine, segment);

        public static void CallDelayed(float delay, Action action) => RunCoroutine(Delayed(delay, action));

        static IEnumerator<float> Delayed(float delay, Action action)
        {
            yield return WaitForSeconds(delay);
            action();
        }

        public IEnumerator<float> RunCoroutineOnInstance(IEnumerator<float> coroutine, Segment segment = Segment.Update)
        {
            if (coroutine == null) return null;
            var routine = new Routine { coroutine = coroutine, segment = segment };
            routines.Add(routine);
            Step(routine);
            return coroutine;
        }

        public bool KillCoroutineOnInstance(IEnumerator<float> coroutine)
        {
            var routine = routines.Find(r => r.coroutine == coroutine);
            if (routine == null) return false;
            End(routine);
            return true;
        }

        public static float WaitUntilDone(IEnumerator<float> otherCoroutine, bool warnOnIssue, Timing instance)
        {
            var target = instance ? instance.routines.Find(r => r.coroutine == otherCoroutine) : null;
            if (target == null) return 0f;
            if (current == null || current == target)
            {
                if (warnOnIssue) Debug.LogWarning("Timing.WaitUntilDone must be yielded from another running coroutine");
                return 0f;
            }
            target.waiters.Add(current);
            return float.NaN;
        }

        void Update() => Tick(Segment.Update);
        void FixedUpdate() => Tick(Segment.FixedUpdate);
        void LateUpdate() => Tick(Segment.LateUpdate);

        void OnDestroy()
        {
            foreach (var routine in routines.ToArray()) End(routine);
        }

        void Tick(Segment segment)
        {
            foreach (var routine in routines.ToArray())
                if (routine.segment == segment && routine.frame != Time.frameCount && routine.resumeAt <= Time.time && routines.Contains(routine))
                    Step(routine);
        }

        void Step(Routine routine)
        {
            var previous = current;
            current = routine;
            routine.frame = Time.frameCount;
            bool alive;
            try { alive = routine.coroutine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e, this); alive = false; }
            finally { current = previous; }
            if (!routines.Contains(routine)) return;
            if (!alive) End(routine);
            else routine.resumeAt = routine.coroutine.Current;
        }

        // Removes the coroutine and lets the ones waiting for it go on at their next step.
        void End(Routine routine)
        {
            routines.Remove(routine);
            foreach (var waiter in routine.waiters) waiter.resumeAt = 0f;
            routine.waiters.Clear();
        }
    }
}

namespace MEC
{
    // The newer MEC namespace: src imports it without using a type from it.
    internal static class Placeholder { }
}

public static class MECExtensionMethods
{
    public static float WaitForSeconds(this int seconds) => MovementEffects.Timing.WaitForSeconds(seconds);
}
