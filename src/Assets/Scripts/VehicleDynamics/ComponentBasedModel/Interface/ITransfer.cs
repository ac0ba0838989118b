/*
 * A transfer case component that selects a TransferState and switches the differential block and
 * the two-high, four-high and four-low flags. It also sets chains and raises events for chain,
 * transfer and differential changes.
 */
using System;

namespace VehicleDynamics {
    public interface ITransfer : IComponent
    {
        TransferState TransferPosition { get; }
        bool DifferentialBlock { get; }
        bool TwoH { get; }
        bool FourH { get; }
        bool FourL { get; }

        void SetTransferInput(TransferState transferInput);
        void SetDifferentialBlock(bool block);
        void SetTwoH(bool twoH);
        void SetFourH(bool fourH);
        void SetFourL(bool fourL);
        void SetChains();

        event Action OnChains;
        event Action OnTransfer;
        event Action OnDifferential;
    }

    public enum TransferState {
        TwoH = 0,
        FourH = 1,
        FourL = 2
    }
}
