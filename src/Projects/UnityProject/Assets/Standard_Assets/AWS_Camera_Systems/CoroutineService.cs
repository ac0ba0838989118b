/*
 * Wraps the MovementEffects Timing scheduler so that each caller-supplied owner object gets its
 * own Timing component on this GameObject. GetTiming creates that component on the owner's first
 * use. Starting, waiting on and stopping coroutines all go through the owner's component.
 * StopAllCoroutines destroys the component and forgets the owner, so the next call for that owner
 * makes a fresh one. CallDelayed uses the static Timing API instead of a per-owner component.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace TellaDor.Services
{
    public class CoroutineService : MonoBehaviour, ICoroutineService
    {
        /// <summary>
        /// Owners are keyed with their default equality, so two different objects that compare
        /// equal share a Timing.
        /// </summary>
        private Dictionary<object, Timing> timings = new Dictionary<object, Timing>();

        #region IService Implements
        public string ServiceName { get { return "Coroutine Service"; } }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        #endregion

        #region GlobalService Implementation
        public void GlobalInitialization()
        {
            // Keeps the shared Timing instance alive across scene loads.
            DontDestroyOnLoad(Timing.Instance);
            IsServiceReady = true;
            // OnServiceReady is invoked without a null check, so it must have a subscriber before
            // this runs or the call throws.
            OnServiceReady(this);
        }
        #endregion

        #region Coroutines Interface
        public void CallDelayed(float delay, System.Action action)
        {
            Timing.CallDelayed(delay, action);
        }

        public IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine)
        {
            // Defaults to the Update segment.
            return StartCoroutine(obj, coroutine, Segment.Update);
        }

        public IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine, Segment segment)
        {
            Timing t = GetTiming(obj);
            return t.RunCoroutineOnInstance(coroutine, segment);
        }

        public float WaitUntilDone(object obj, IEnumerator<float> coroutine)
        {
            Timing t = GetTiming(obj);
            // Passes the owner's Timing instance so the wait is tracked on the same component that
            // runs the coroutine.
            return Timing.WaitUntilDone(coroutine, true, t);
        }

        public void StopCoroutine(object obj, IEnumerator<float> coroutine)
        {
            Timing t = GetTiming(obj);
            t.KillCoroutineOnInstance(coroutine);
        }

        public void StopAllCoroutines(object obj)
        {
            Timing t = GetTiming(obj);
            // Forgets the owner before destroying its component, so a later call for the same
            // owner creates a new Timing rather than reusing a destroyed one.
            timings.Remove(obj);
            Destroy(t);
        }

        private Timing GetTiming(object obj)
        {
            if (!timings.ContainsKey(obj))
            {
                //Create a new timing instance
                timings.Add(obj, gameObject.AddComponent<Timing>());
            }

            return timings[obj];
        }
        #endregion
    }
}
