/*
 * Chains state that can be read or set, plus an event that carries a bool.
 */
using System;

public interface IChains
{
    event Action<bool> OnChains;
    bool EnabledChains { get; set; }
}
