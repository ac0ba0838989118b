using System;

/// <summary>The snow chains of a vehicle: whether they are on, and who is told when they are put on or taken off.</summary>
public interface IChains
{
    event Action<bool> OnChains;
    bool EnabledChains { get; set; }
}
