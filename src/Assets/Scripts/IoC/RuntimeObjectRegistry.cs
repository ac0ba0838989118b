using System;

namespace Assets.Scripts.IoC
{
    /// <summary>The objects of a type that the scene creates at run time: it tells each one as it registers.</summary>
    public static class RuntimeObjectRegistry<T>
    {
        public static event Action<T> OnRegistered;
    }
}
