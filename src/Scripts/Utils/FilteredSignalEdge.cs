using System;
using UnityEngine;

/// <summary>
/// A boolean signal filtered against bounces: it turns high only once the raw signal has stayed high for the high
/// filter time (seconds), and low once it has stayed low for the low filter time; OnHigh is raised on each rising edge
/// of the filtered signal. The raw signal is given to Update, or read from a function by Update().
/// </summary>
public class FilteredSignalEdge
{
    private readonly Func<bool> _signal;
    private readonly float _highFilterTime;
    private readonly float _lowFilterTime;
    private float _rawChangeTime;
    private bool _filteredSignal;

    public event Action OnHigh;

    /// <summary>Whether the filtered signal rose in the last Update.</summary>
    public bool HighPulse { get; private set; }

    /// <summary>The last raw value given.</summary>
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

    /// <summary>Reads the raw signal from the function given at construction.</summary>
    public void Update()
    {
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

        if (Time.time - _rawChangeTime >= (RawSignal ? _highFilterTime : _lowFilterTime))
        {
            _filteredSignal = RawSignal;
            HighPulse = _filteredSignal;
            if (_filteredSignal && OnHigh != null)
                OnHigh();
        }
    }
}
