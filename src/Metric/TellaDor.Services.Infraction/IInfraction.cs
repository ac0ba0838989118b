/*
 * Contract for one infraction rule: OnInfraction passes the infraction itself, and Points is
 * settable while EventCount is read-only.
 */
using System;

namespace TellaDor.Services.Infraction
{
    public interface IInfraction : IDisposable
    {
        InfractionId infractionId { get; }
        Category Category { get; }
        int EventCount { get; }
        int Points { get; set; }

        event Action<IInfraction> OnInfraction;

        bool IsInfringing();
        void Init();
    }
}
