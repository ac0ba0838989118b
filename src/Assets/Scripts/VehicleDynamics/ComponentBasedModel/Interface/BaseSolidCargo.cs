/*
 * A solid cargo whose mass follows its fill level. SetFillLevel only sets a clamped target, and
 * Update moves the fill toward it a little each frame, passing fillLevel × payload to the
 * subclass's SetMass and firing OnLoadChanged when the target is reached. SetLoad, ApplySettings
 * and each per-axis position setter recompute the load's local position from the per-axis bounds
 * and pass it to SetLocalPosition.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public abstract class BaseSolidCargo : Cargo
    {
        [Header("Cargo Settings")]
        public float payload;
        public float mass;
        public Vector3 middle;
        public Vector2 width;
        public Vector2 height;
        public Vector2 length;

        /// <summary>
        /// fillLevel is the current level in 0..1, and targetFillLevel is where Update is heading;
        /// they differ only while IsLoadChanging is true.
        /// </summary>
        private float fillLevel;
        private float targetFillLevel;

        public override float Payload { get { return payload; } }

        /// <summary>
        /// A new payload rescales the mass at the current fill at once. For example, at fill 0.5 a
        /// payload of 2000 sets the mass to 1000.
        /// </summary>
        public override float SetPayload { set { payload = value; SetMass(fillLevel * payload); } }

        public abstract Vector3 LocalPosition { get; }

        public abstract void SetMass(float m);

        public abstract void SetLocalPosition(Vector3 localPosition);

        /// <summary>
        /// After copying the settings, the mass and position are applied again, so the subclass
        /// reflects them without waiting for a fill change.
        /// </summary>
        public override void ApplySettings(Settings settings)
        {
            payload = settings.payload;
            middle = settings.middle;
            width = settings.width;
            height = settings.height;
            length = settings.length;
            SetMass(fillLevel * payload);
            SetLocalPosition(LoadLocalPosition());
        }

        /// <summary>
        /// The base setters are used so that the position is computed only once, and it is set
        /// before the fill level starts moving the mass.
        /// </summary>
        public override void SetLoad(float fillLevel, LoadPosition lateral, LoadPosition vertical, LoadPosition longitudinal)
        {
            base.SetLateralPosition(lateral);
            base.SetVerticalPosition(vertical);
            base.SetLongitudinalPosition(longitudinal);
            SetLocalPosition(LoadLocalPosition());
            SetFillLevel(fillLevel);
        }

        public override void SetFillLevel(float newFillLevel)
        {
            // The target is clamped, so 1.3 becomes 1 and -0.2 becomes 0.
            targetFillLevel = Mathf.Clamp01(newFillLevel);
            // When the target already equals the fill, the event fires here, because Update will
            // not run a change.
            IsLoadChanging = !Mathf.Approximately(targetFillLevel, fillLevel);
            if (!IsLoadChanging)
                FireOnLoadChanged();
        }

        public override float GetFillLevel()
        {
            return fillLevel;
        }

        /// <summary>
        /// Fill and target drop together with no gradual change, and no OnLoadChanged event is
        /// fired.
        /// </summary>
        public override void EmptySuddenly()
        {
            fillLevel = targetFillLevel = 0f;
            IsLoadChanging = false;
            SetMass(0f);
        }

        public override void SetLateralPosition(LoadPosition newPos)
        {
            base.SetLateralPosition(newPos);
            SetLocalPosition(LoadLocalPosition());
        }

        public override void SetVerticalPosition(LoadPosition newPos)
        {
            base.SetVerticalPosition(newPos);
            SetLocalPosition(LoadLocalPosition());
        }

        public override void SetLongitudinalPosition(LoadPosition newPos)
        {
            base.SetLongitudinalPosition(newPos);
            SetLocalPosition(LoadLocalPosition());
        }

        protected virtual void Update()
        {
            if (!IsLoadChanging)
                return;

            // Step is the fraction of a full 0-to-1 change per frame. With a time of 4 s and
            // frames of 0.02 s, the step is 0.005, so going from 0.2 to 0.7 takes 100 frames, or 2
            // s. A time of zero or less jumps straight to the target.
            float step = LOAD_CHANGING_TIME > 0f ? Time.deltaTime / LOAD_CHANGING_TIME : 1f;
            fillLevel = Mathf.MoveTowards(fillLevel, targetFillLevel, step);
            SetMass(fillLevel * payload);
            // Snapping to the exact target removes any leftover float difference before the event
            // fires.
            if (Mathf.Approximately(fillLevel, targetFillLevel))
            {
                fillLevel = targetFillLevel;
                IsLoadChanging = false;
                FireOnLoadChanged();
            }
        }

        private Vector3 LoadLocalPosition()
        {
            return new Vector3(
                AxisPosition(LateralPosition, width, middle.x),
                AxisPosition(VerticalPosition, height, middle.y),
                AxisPosition(LongitudinalPosition, length, middle.z));
        }

        /// <summary>
        /// Inferior takes the bound's x and Superior takes its y; any other position takes the
        /// middle coordinate. For example, with width (-1, 1) and middle.x 0, a lateral Inferior
        /// gives -1.
        /// </summary>
        private static float AxisPosition(LoadPosition position, Vector2 bounds, float mid)
        {
            switch (position)
            {
                case LoadPosition.Inferior: return bounds.x;
                case LoadPosition.Superior: return bounds.y;
                default: return mid;
            }
        }
    }
}
