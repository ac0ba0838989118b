/*
 * Measures a vehicle's extent in its own local space from the colliders on selected layers, and
 * derives size, centre, front and back points and the world footprint from it. Bounds is
 * recomputed on every access, so each derived property walks all the colliders again.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class VehicleSize : IVehicleSizeQuery
    {
        private readonly VehicleBase vehicle;
        private readonly LayerMask layerMask;

        public VehicleSize(VehicleBase vehicle, LayerMask layerMask)
        {
            this.vehicle = vehicle;
            this.layerMask = layerMask;
        }

        public Bounds Bounds
        {
            get
            {
                Transform t = vehicle.transform;
                bool found = false;
                var local = new Bounds(Vector3.zero, Vector3.zero);
                foreach (var collider in vehicle.GetComponentsInChildren<Collider>(true))
                {
                    // Triggers and colliders outside the mask are skipped, while inactive children
                    // still count.
                    if (collider.isTrigger || !layerMask.IsLayerInLayerMask(collider.gameObject.layer))
                        continue;
                    Bounds world = collider.bounds;
                    Vector3 a = world.min, b = world.max;
                    foreach (var corner in new[]
                    {
                        a, new Vector3(b.x, a.y, a.z), new Vector3(a.x, b.y, a.z), new Vector3(a.x, a.y, b.z),
                        new Vector3(b.x, b.y, a.z), new Vector3(b.x, a.y, b.z), new Vector3(a.x, b.y, b.z), b
                    })
                    {
                        // Each world-box corner is taken into vehicle space. The first corner
                        // starts the box so the local origin is not included, and with no matching
                        // collider the result is a zero box at the origin.
                        Vector3 p = t.InverseTransformPoint(corner);
                        if (!found)
                            local = new Bounds(p, Vector3.zero);
                        else
                            local.Encapsulate(p);
                        found = true;
                    }
                }
                return local;
            }
        }

        public Vector3 Size => Bounds.size;
        public Vector3 LocalCenter => Bounds.center;
        /// <summary>
        /// Front and back lie half the length along local z from the centre.
        /// </summary>
        public Vector3 LocalFrontPosition => LocalCenter + Vector3.forward * Length * 0.5f;
        public Vector3 LocalBackPosition => LocalCenter - Vector3.forward * Length * 0.5f;
        public float Width => Size.x;
        public float Length => Size.z;
        public float Height => Size.y;

        public Vector3 GetCenter()
        {
            return vehicle.transform.TransformPoint(LocalCenter);
        }

        public Vector3[] GetWorldCorners()
        {
            Bounds b = Bounds;
            Transform t = vehicle.transform;
            // The bottom corners at min y, going round the footprint: (min x, max z), (max x, max
            // z), (max x, min z), (min x, min z).
            return new[]
            {
                t.TransformPoint(new Vector3(b.min.x, b.min.y, b.max.z)),
                t.TransformPoint(new Vector3(b.max.x, b.min.y, b.max.z)),
                t.TransformPoint(new Vector3(b.max.x, b.min.y, b.min.z)),
                t.TransformPoint(new Vector3(b.min.x, b.min.y, b.min.z)),
            };
        }
    }
}
