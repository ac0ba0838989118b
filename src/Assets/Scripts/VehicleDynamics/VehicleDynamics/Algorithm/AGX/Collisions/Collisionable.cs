/*
 * Serialized collision settings for one body: the tags it collides with and an AGX contact
 * activation mask. It also exposes the body's RigidBody and a lazily built array of native
 * geometries for the shape found under it.
 */
using System.Collections.Generic;
using AGXUnity;
using AGXUnity.Collide;
using agxSDK;
using UnityEngine;

namespace VehicleDynamics.AGX
{
    public class Collisionable : ScriptComponent, ICollisionable
    {
        [SerializeField]
        List<Tags> _collisionWith;

        [SerializeField]
        ContactEventListener.ActivationMask _activationMask;
        
        public List<Tags> CollisionWith { get { return _collisionWith; } }

        public ContactEventListener.ActivationMask ActivationMask { get { return _activationMask; } }

        /// <summary>
        /// Only this class or subclasses can assign it; until then GameObject returns null.
        /// </summary>
        public RigidBody Rigidbody { get; protected set; }

        public GameObject GameObject { get { return Rigidbody?.gameObject; } }

        protected agxCollide.Geometry[] _nativeGeometries;
        public virtual agxCollide.Geometry[] NativeGeometries
        {
            get
            {
                // Built on first read as a one-element array holding the first child Shape's
                // native geometry. If no Shape exists, the element stays null, but the array is
                // still cached, so shapes added later are not picked up.
                if(_nativeGeometries == null)
                {
                    _nativeGeometries = new agxCollide.Geometry[1];
                    Shape shape = GetComponentInChildren<Shape>();
                    if(shape != null)
                    {
                        _nativeGeometries[0] = shape.NativeGeometry;
                    }
                }
                return _nativeGeometries;
            }
        }
        
        public double LastCollision{get; set;}
    }
}
