/*
 * Base for creators that apply a descriptor's selection. Outside Simulation mode Choose is
 * skipped, so SetSettings applies whatever selection the descriptor already holds.
 */
using TellaDor.SimulatorModes;
using UnityEngine;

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

    protected abstract void Choose();

    public abstract void SetSettings();
}
