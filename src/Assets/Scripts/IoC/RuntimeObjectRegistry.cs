/*
 * Generic static holder; each closed type T gets its own OnRegistered event.
 */
using System;

namespace Assets.Scripts.IoC
{
    public static class RuntimeObjectRegistry<T>
    {
        public static event Action<T> OnRegistered;
    }
}
