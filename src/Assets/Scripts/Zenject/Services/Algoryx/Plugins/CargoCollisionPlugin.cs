/*
 * Plugin that turns a cargo-broken notification into an OnCargoBroken event carrying the
 * GameObject; the contact argument is not forwarded. GetPlugin returns this instance when it is a
 * T.
 */
using System;
using agxCollide;
using UnityEngine;

namespace TellaDor.Services.Algoryx.Plugins
{
    public class CargoCollisionPlugin : ICargoCollisionPlugin
    {
        public event Action<GameObject> OnCargoBroken;

        public void NotifyCargoBroken(GameObject gameObject1, GeometryContact geometryContact)
        {
            OnCargoBroken?.Invoke(gameObject1);
        }

        public T GetPlugin<T>() where T : class
        {
            return this as T;
        }
    }
}
