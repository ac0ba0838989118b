using TellaDor.SimulatorModes;
using UnityEngine;

/// <summary>
/// Makes real what a descriptor of a prefab describes, as the simulator's mode asks: the simulation chooses, the
/// modes that follow it apply what the descriptor was given.
/// </summary>
public abstract class DescriptorCreator<TDescriptor> where TDescriptor : Component
{
    public TDescriptor Descriptor { get; set; }

    public void InitializeCreator(Mode mode)
    {
        if (mode == Mode.Simulation)
        {
            Choose();
        }

        SetSettings();
    }

    /// <summary>Chooses, in the simulation, what the descriptor leaves open.</summary>
    protected abstract void Choose();

    /// <summary>Applies the descriptor's settings to the prefab.</summary>
    public abstract void SetSettings();
}
