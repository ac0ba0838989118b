/*
 * Debounces a boolean: a raw change must last the high or low filter time before the filtered
 * state follows, and a filtered rise sets HighPulse for that call only and raises OnHigh. Call
 * Update every frame.
 */
using System;
using UnityEngine;

public class FilteredSignalEdge
{
    private readonly Func<bool> _signal;
    private readonly float _highFilterTime;
    private readonly float _lowFilterTime;
    private float _rawChangeTime;
    private bool _filteredSignal;

    public event Action OnHigh;

    public bool HighPulse { get; private set; }

    public bool RawSignal { get; private set; }

    public FilteredSignalEdge(float highFilterTime, float lowFilterTime)
    {
        _highFilterTime = highFilterTime;
        _lowFilterTime = lowFilterTime;
    }

    public FilteredSignalEdge(Func<bool> signal, float highFilterTime, float lowFilterTime) : this(highFilterTime, lowFilterTime)
    {
        _signal = signal;
    }

    public void Update()
    {
        // Only for instances built with a signal delegate.
        Update(_signal());
    }

    public void Update(bool rawSignal)
    {
        HighPulse = false;
        if (rawSignal != RawSignal)
        {
            RawSignal = rawSignal;
            _rawChangeTime = Time.time;
        }

        if (RawSignal == _filteredSignal)
            return;

        // With highFilterTime 0.5, raw true from time 10 becomes filtered at the first Update at
        // or after 10.5; a drop before then leaves it false.
        if (Time.time - _rawChangeTime >= (RawSignal ? _highFilterTime : _lowFilterTime))
        {
            _filteredSignal = RawSignal;
            HighPulse = _filteredSignal;
            if (_filteredSignal && OnHigh != null)
                OnHigh();
        }
    }
}
