using System;

namespace TellaDor.Services.Infraction
{
    /// <summary>A rule that the trainee can break: its id and category, how often it was broken and what it costs.</summary>
    public interface IInfraction : IDisposable
    {
        InfractionId infractionId { get; }
        Category Category { get; }
        int EventCount { get; }
        int Points { get; set; }

        /// <summary>Raised each time the rule is broken.</summary>
        event Action<IInfraction> OnInfraction;

        bool IsInfringing();
        void Init();
    }
}
