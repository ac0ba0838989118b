/*
 * Global service that runs and stops float-yielding coroutines, each tied to an owner object,
 * which allows stopping all of an owner's coroutines.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
    public interface ICoroutineService : IGlobalService
    {
        IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine);
        void StopCoroutine(object obj, IEnumerator<float> coroutine);
        void StopAllCoroutines(object obj);
    }
}
