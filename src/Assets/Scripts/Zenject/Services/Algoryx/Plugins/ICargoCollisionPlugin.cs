/*
 * Collision plugin that is told when cargo breaks on a contact and raises an event with the
 * object.
 */
using System;
using agxCollide;
using UnityEngine;

namespace TellaDor.Services.Algoryx.Plugins
{
    public interface ICargoCollisionPlugin : IAlgoryxCollisionPlugin
    {
        event Action<GameObject> OnCargoBroken;

        void NotifyCargoBroken(GameObject gameObject1, GeometryContact geometryContact);
    }
}
