// Stands in for Vehicle Physics Pro's EdyCommonTools: maths and object helpers, the PID controller, the GUI text box, camera helpers.
using System.Reflection;
using UnityEngine;

namespace EdyCommonTools
{
    public static class MathUtility
    {
        public enum Axis { Forward, Left, Right, Down }

        public static float FastAbs(float value) => value < 0f ? -value : value;

        // Angle in degrees brought to -180 ... 180.
        public static float ClampAngle(float angle)
        {
            angle = Mathf.Repeat(angle, 360f);
            return angle > 180f ? angle - 360f : angle;
        }
    }

    public static class BiasedRatio
    {
        // Perlin's bias curve on the magnitude of a -1 ... 1 ratio: a bias of 0.5 leaves it as it is,
        // lower values bend it down, higher ones up.
        public static float BiasedLerpRaw(float ratio, float bias)
        {
            float x = Mathf.Clamp01(Mathf.Abs(ratio));
            bias = Mathf.Clamp(bias, 0.0001f, 0.9999f);
            return Mathf.Sign(ratio) * Mathf.Pow(x, Mathf.Log(bias) / Mathf.Log(0.5f));
        }
    }

    public static class ObjectUtility
    {
        // Copies the fields of source over target, creating target when there is none.
        public static void CopyObjectOverwrite<T>(T source, ref T target) where T : class
        {
            if (source == null) return;
            if (target == null) target = (T)System.Activator.CreateInstance(source.GetType());
            foreach (var f in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(target, f.GetValue(source));
        }
    }

    // PID controller computed once a step: output from the error between setpoint and input, with the proportional
    // term on the error or on the input, anti-windup and output limits. A disabled controller tracks without acting.
    public class PIDController
    {
        public enum ProportionalMode { OnError, OnInput }

        public float input;
        public float setpoint;
        public float output;
        public bool limitedOutput;
        public float minOutput;
        public float maxOutput = 1f;
        public ProportionalMode proportionalMode;

        float kp, ki, kd, iTerm, lastInput;
        bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set { if (value && !m_enabled) Initialize(); m_enabled = value; }
        }

        public void SetParameters(float kp, float ki, float kd) { this.kp = kp; this.ki = ki; this.kd = kd; }

        public void Initialize()
        {
            iTerm = Limit(output);
            lastInput = input;
        }

        public void Compute()
        {
            if (!m_enabled) { lastInput = input; return; }
            float dt = Mathf.Max(Time.deltaTime, 1e-4f);
            float error = setpoint - input;
            float dInput = input - lastInput;
            iTerm += ki * error * dt;
            if (proportionalMode == ProportionalMode.OnInput) iTerm -= kp * dInput;
            iTerm = Limit(iTerm);
            float p = proportionalMode == ProportionalMode.OnError ? kp * error : 0f;
            output = Limit(p + iTerm - kd * dInput / dt);
            lastInput = input;
        }

        float Limit(float value) => limitedOutput ? Mathf.Clamp(value, minOutput, maxOutput) : value;
    }

    // A text box drawn with the immediate-mode GUI; there is no screen here, so it only holds its text.
    public class GUITextBox
    {
        public class Settings
        {
            public Font font;
        }

        public Settings settings = new Settings();
        public string title = "";
        public string text = "";
        public bool richText;

        public void OnGUI() { }
    }

    public class RotationLookAt : MonoBehaviour
    {
        public Transform target;
    }
}
