/*
 * Switches a salt spreader on or off and sets its input, reporting the rate, the accumulated
 * amount and a status change event.
 */
using System;

namespace VehicleDynamics {

    public interface ISaltSpreader
    {
        float Input { get; }
        bool IsOn { get; }
        float SpreadRate { get; }
        float SpreadAccumulated { get; }
        event Action OnChangeSaltSpreaderStatus;
        void SetOn(bool isOn);
        void SetSaltSpreaderInput(float input);
    }
}
