/*
 * A component that reports transfer box input and engagement as integers, sets the gear ratio by
 * input type and signals engagement.
 */
using System;

namespace VehicleDynamics {
    public interface ITransferBox : IComponent {

        int TransferBoxInput { get; }
        int TransferBoxEngaged { get; }
        void SetGearsRatio(float gearsRatio, VehicleDynamics.Input.TransferBoxInput.InputType inputType);
        event Action OnTransferBoxEngaged;
    }
}
