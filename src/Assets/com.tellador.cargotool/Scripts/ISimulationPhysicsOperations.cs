using UnityEngine;

namespace TellaDor.Cargo
{
    /// <summary>Moves an object with its physics to a pose.</summary>
    public interface ISimulationPhysicsOperations
    {
        void Translate(Vector3 pos, Quaternion rot);

        /// <summary>Moves the object; with makeInitial the pose is also where it respawns.</summary>
        void Translate(Vector3 pos, Quaternion rot, bool makeInitial);
    }
}
