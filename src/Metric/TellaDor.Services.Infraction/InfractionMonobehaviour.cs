/*
 * Serves as the base for infraction components. Subclasses decide when to call
 * FireInfractionEvent, which raises a per-instance counter and then raises OnInfraction with the
 * instance itself. Dispose destroys the component.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public abstract class InfractionMonobehaviour : MonoBehaviour, IInfraction
    {
        [SerializeField]
        protected InfractionId id;

        public InfractionId infractionId { get { return id; } }

        [SerializeField]
        protected Category category;
        public Category Category
        {
            get { return category; }
        }

        private int count;

        protected bool _initialized;

        private int points;

        public event Action<IInfraction> OnInfraction;

        public abstract bool IsInfringing();

        public abstract void Init();

        protected virtual void FireInfractionEvent()
        {
            // The count rises before listeners run, so a handler that reads EventCount already
            // sees this event.
            count++;
            if (OnInfraction != null)
                OnInfraction(this);
        }

        public virtual int EventCount { get { return count; } }

        public virtual void Dispose()
        {
            Destroy(this);
        }

        public virtual int Points
        {
            get { return points; }
            set { points = value; }
        }
    }
}
