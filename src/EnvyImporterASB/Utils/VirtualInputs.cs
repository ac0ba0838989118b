/*
 * Controls that keep a value normalized to 0..1 and map it linearly onto min..max. Subclasses
 * supply the next normalized value through CalculateNormalizedValue, which the base Update calls
 * before recomputing RawValue. InputControl integrates input over time, and CurveControl samples a
 * curve at a normalized time.
 */
using System;
using UnityEngine;

[Serializable]
public class InputControl : NormalizedControl
{
    public float start = 0;
    public float rate;
    public float Delta { get; protected set; }

    public override void Init()
    {
        NormalizedValue = start;
    }

    float input;
    float dt;
    float lastValue;

    /// <summary>
    /// The fields are stored before the base Update because CalculateNormalizedValue reads them.
    /// With min 0, max 10, rate 0.5, input 1 and dt 0.1, the normalized value rises by 0.05,
    /// RawValue rises by 0.5, and Delta is 5 per second. A dt of zero makes Delta a float infinity
    /// or NaN instead of throwing.
    /// </summary>
    public void Update(float input, float dt)
    {
        this.input = input;
        this.dt = dt;
        lastValue = RawValue;
        Update();
        Delta = (RawValue - lastValue) / dt;
    }

    protected override float CalculateNormalizedValue()
    {
        return Mathf.Clamp01(NormalizedValue + (input * rate * dt));
    }
    
    /// <summary>
    /// This hides the base Reset rather than overriding it, so a call through a NormalizedControl
    /// reference runs only the base version.
    /// </summary>
    public new void Reset()
    {
        base.Reset();
        start = 0;
        rate = 0.1f;
    }
}

[Serializable]
public class CurveControl : NormalizedControl
{
    public AnimationCurve normalizedCurve;

    private float normalizedTime;

    public void Update(float normalizedTime)
    {
        this.normalizedTime = normalizedTime;
        Update();
    }

    protected override float CalculateNormalizedValue()
    {
        return Evaluate(normalizedTime);
    }

    /// <summary>
    /// Both the input time and the curve output are clamped to 0..1. A null curve always gives 0.
    /// </summary>
    public float Evaluate(float t)
    {
        t = Mathf.Clamp01(t);

        if (normalizedCurve != null)
            return Mathf.Clamp01(normalizedCurve.Evaluate(t));

        return 0;
    }

    /// <summary>
    /// Update(0) makes the values match the new linear curve at its start.
    /// </summary>
    public new void Reset()
    {
        base.Reset();
        normalizedCurve = AnimationCurve.Linear(0, 0, 1, 1);
        Update(0);
    }
}

public abstract class NormalizedControl
{
    public float min = 0;
    /// <summary>
    /// Defaults to 0 until Reset sets it to 1. While min and max are both 0, RawValue stays 0.
    /// </summary>
    public float max;
    public float NormalizedValue { get; protected set; }
    public float RawValue { get; protected set; }

    public virtual void Init()
    {
    }

    protected abstract float CalculateNormalizedValue();

    protected void Update()
    {
        var newNormalizedValue = CalculateNormalizedValue();
        SetNormalizedValue(newNormalizedValue);
    }

    private void SetNormalizedValue(float newNormalizedValue)
    {
        NormalizedValue = newNormalizedValue;
        RawValue = CalculateRawValue();
    }

    private float CalculateRawValue()
    {
        // Mathf.Lerp clamps its factor. With min 2, max 6 and a normalized value of 0.25, RawValue
        // is 3.
        return Mathf.Lerp(min, max, NormalizedValue);
    }

    public void Reset()
    {
        min = 0;
        max = 1;
        NormalizedValue = 0;
        RawValue = 0;
    }

    /// <summary>
    /// Unlike Reset, this keeps min and max.
    /// </summary>
    public void ResetValues()
    {
        NormalizedValue = 0;
        RawValue = 0;
    }
}
