/*
 * Contract for a crane hook controller. It is initialized with a crane descriptor, reports
 * hooking, release and release attempts through events, and exposes the current load.
 */
using System;

public interface IHookCargoController
{
    event Action<CraneCargoDescriptor> OnCargoHooked;

    event Action OnCargoRelease;

    event Action<bool> OnCargoReleaseAttempt;

    CraneDescriptor CraneDescriptor { get; }

    float CurrentLoad { get; }

    float CurrentLoadPercent { get; }

    void Initialize(CraneDescriptor craneDescriptor);

    void HookControl();
}
