using System.Linq;

namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// Interface for all the classes that want to have a restore time
    /// configurable  from the editor
    /// </summary>
    public interface IBreakdownWithTimer
    {
        /// <summary>
        /// Getter only, so callers cannot change the restore time through this interface.
        /// </summary>
        float BreakdownRestoreTime { get; }

        bool CheckFailure(float time);

    }
}
