/*
 * Gathers the physics bodies of cone-tagged objects when the scene initializes, finishing
 * synchronously, and respawns each of them on restart. Disposal drops the list, so a restart after
 * DisposeScene needs a new InitializeScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Cargo;
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace Tellador.DynamicObject.Services
{

    public class AGXStaticObjectsManager : ISceneObjectsManager
    {
        private List<PhysicsOperationBehaviour> _cones;

        public void InitializeScene(Action onSuccess, Action<string> onFail)
        {
            _cones = new List<PhysicsOperationBehaviour>();
            var objectsInScene = GameObject.FindObjectsOfType<MultiTag>().ToList();

            foreach (var obj in objectsInScene)
            {
                if (obj.ContainsTag(Tags.Cone))
                {
                    // GetComponentInParent checks the tagged object itself and then its ancestors,
                    // so the tag may sit on a child of the body.
                    _cones.Add(obj.GetComponentInParent<PhysicsOperationBehaviour>());
                }
            }
           
            onSuccess?.Invoke();
        }

        public void StartRestartScene()
        {
            foreach (var cone in _cones)
            {
                cone.Respawn();
            }
        }

        public void EndRestartScene()
        {
            
        }

        public void DisposeScene()
        {
            _cones?.Clear();
            _cones = null;
        }
    }

}
