// Stand-in for DOTween: DOTween.To makes a tween that a runner steps on the frame loop, with DOTween's default ease (OutQuad).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            // The start value is read from the getter once, when the tween is made. DOTween reads
            // the getter when the tween starts up on its first update, so a value changed in the
            // meantime is missed here.
            var tween = new Tweener(getter(), endValue, duration, setter);
            if (!runner)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (var tween in tweens.ToArray())
                if (tween.active) tween.Step(dt);
            tweens.RemoveAll(t => !t.active);
        }

        sealed class Runner : MonoBehaviour
        {
            void Update() => Step(Time.deltaTime);
        }
    }

    public abstract class Tween
    {
        internal bool active = true;
        internal Action onUpdate, onComplete;

        public void Kill() => active = false;

        internal abstract void Step(float dt);
    }

    public class Tweener : Tween
    {
        readonly float from, to, duration;
        readonly Action<float> setter;
        float elapsed;

        internal Tweener(float from, float to, float duration, Action<float> setter)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.setter = setter;
        }

        internal override void Step(float dt)
        {
            elapsed = Mathf.Min(elapsed + dt, duration);
            float t = duration > 0f ? elapsed / duration : 1f;
            setter(from + (to - from) * OutQuad(t));
            onUpdate?.Invoke();
            if (!active || elapsed < duration) return;
            active = false;
            onComplete?.Invoke();
        }

        static float OutQuad(float t) => -t * (t - 2f);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, Action action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }
}
