/*
 * Accumulates spread salt: the rate is the input times MaxRate while on and 0 while off. Spread
 * adds rate times seconds, so an input of 0.5, a MaxRate of 2 and 3 s add 3.
 */
using System;

namespace VehicleDynamics
{
    // The plough's salt spreader: while on, it spreads its input's rate (kg/s)
    public class SaltSpreader : ISaltSpreader
    {
        public float MaxRate = 1f;
        public float Input { get; private set; }
        public bool IsOn { get; private set; }
        public float SpreadRate => IsOn ? Input * MaxRate : 0f;
        public float SpreadAccumulated { get; private set; }
        public event Action OnChangeSaltSpreaderStatus;

        public void SetOn(bool isOn)
        {
            IsOn = isOn;
            OnChangeSaltSpreaderStatus?.Invoke();
        }

        public void SetSaltSpreaderInput(float input)
        {
            Input = input;
        }

        public void Spread(float seconds)
        {
            SpreadAccumulated += SpreadRate * seconds;
        }
    }
}
