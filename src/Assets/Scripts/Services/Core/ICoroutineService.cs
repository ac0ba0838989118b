using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>Runs coroutines (IEnumerator&lt;float&gt;, a yielded float being the time to resume at) on behalf of an owner object.</summary>
    public interface ICoroutineService : IGlobalService
    {
        IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine);
        void StopCoroutine(object obj, IEnumerator<float> coroutine);
        void StopAllCoroutines(object obj);
    }
}
