using System;
using System.Collections;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services
{
    // The trainee's station's machine as the instructor's station sees it: it arrives with the first state that the
    // machine's syncs send, a second after it starts
    public class RemoteVehicleHelper : MonoBehaviour, IRemoteVehicleHelper
    {
        public Action<IRemoteVehicleHelper> Arrived;

        public GameObject GraphicVehicle => gameObject;
        public Transform Transform => transform;

        public T GetComponentInGraphicVehicle<T>() where T : class => GetComponentInChildren<T>();

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);
            Arrived(this);
        }
    }
}
