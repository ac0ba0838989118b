using System;

namespace VehicleDynamics {

    /// <summary>
    /// OnOffroad carries an int while OnOnroad carries nothing, so handlers for the two events need
    /// different signatures.
    /// </summary>
    public interface IOffroad {
        // Whether it's off road or not
        bool IsOffroad { get; }
        //On off road event.
        event Action<int> OnOffroad;
        //On on road event.
        event Action OnOnroad;
    }
        
}
