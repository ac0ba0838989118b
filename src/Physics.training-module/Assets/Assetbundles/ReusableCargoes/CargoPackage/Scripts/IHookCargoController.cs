using System;

/// <summary>
/// The hook of a crane: it hooks and releases the cargoes (the operator's hook control),
/// tells the load that it carries and when a cargo is hooked or released.
/// </summary>
public interface IHookCargoController
{
    /// <summary>A cargo has been hooked.</summary>
    event Action<CraneCargoDescriptor> OnCargoHooked;

    /// <summary>The hooked cargo has been released.</summary>
    event Action OnCargoRelease;

    /// <summary>The operator tries to release the cargo: true when it can be released where it is (in a download zone).</summary>
    event Action<bool> OnCargoReleaseAttempt;

    CraneDescriptor CraneDescriptor { get; }

    /// <summary>The mass that the hook carries.</summary>
    float CurrentLoad { get; }

    /// <summary>The load as a percentage of the most that the crane can lift where the load is.</summary>
    float CurrentLoadPercent { get; }

    void Initialize(CraneDescriptor craneDescriptor);

    /// <summary>The operator's hook control: hooks the cargo under the hook, or releases the one hooked.</summary>
    void HookControl();
}
