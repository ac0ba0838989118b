// Stand-in for Zenject: installers, which add bindings to the container of the context that runs them.
using UnityEngine;

namespace Zenject
{
    public interface IInstaller
    {
        void InstallBindings();
    }

    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject] protected DiContainer Container;

        /// <summary>
        /// An installer that does not override this binds nothing here, whereas Zenject's throws
        /// NotImplementedException.
        /// </summary>
        public virtual void InstallBindings() { }
        public virtual void Start() { }
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [Inject] protected DiContainer Container;

        public virtual void InstallBindings() { }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }
}
