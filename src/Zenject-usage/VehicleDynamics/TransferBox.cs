/*
 * Records each lever position. Only when the position differs from the engaged one does it take
 * the new gear ratio, engage that position and raise OnTransferBoxEngaged. Repeated calls with the
 * same position change nothing, not even the ratio.
 */
using System;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;

namespace VehicleDynamics
{
    // The transfer box: the lever's range (low, neutral, high), engaged as the lever sets it
    public class TransferBox : BaseVehicleComponent, ITransferBox
    {
        /// <summary>
        /// The input and the engaged position both start at High, with a gear ratio of 1.
        /// </summary>
        public int TransferBoxInput { get; private set; } = (int)Input.TransferBoxInput.InputType.High;
        public int TransferBoxEngaged { get; private set; } = (int)Input.TransferBoxInput.InputType.High;
        public float GearsRatio { get; private set; } = 1f;

        public event Action OnTransferBoxEngaged;

        public void SetGearsRatio(float gearsRatio, TransferBoxInput.InputType inputType)
        {
            TransferBoxInput = (int)inputType;
            if (TransferBoxEngaged == TransferBoxInput)
                return;
            GearsRatio = gearsRatio;
            TransferBoxEngaged = TransferBoxInput;
            OnTransferBoxEngaged?.Invoke();
        }
    }
}
