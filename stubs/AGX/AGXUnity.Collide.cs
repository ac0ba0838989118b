// Stands in for AGXUnity.Collide: shapes that create their native geometry (with their material) on initialize, on the rigid body above them.
using UnityEngine;

namespace AGXUnity.Collide
{
    public abstract class Shape : ScriptComponent
    {
        [SerializeField] bool isSensor;

        public agxCollide.Geometry NativeGeometry { get; private set; }

        [field: SerializeField] public ShapeMaterial Material { get; set; }

        public bool IsSensor
        {
            get => isSensor;
            set { isSensor = value; if (NativeGeometry != null) NativeGeometry.sensor = value; }
        }

        protected override bool Initialize()
        {
            NativeGeometry = new agxCollide.Geometry { name = name, sensor = isSensor };
            if (Material != null) NativeGeometry.setMaterial(Material.GetInitialized<ShapeMaterial>().Native);
            var body = GetComponentInParent<RigidBody>()?.GetInitialized<RigidBody>();
            if (body != null)
            {
                NativeGeometry.body = body.Native;
                body.Native.geometries.Add(NativeGeometry);
            }
            return true;
        }

        protected override void OnDestroy()
        {
            NativeGeometry?.body?.geometries.Remove(NativeGeometry);
            base.OnDestroy();
        }
    }

    public class Box : Shape
    {
        [field: SerializeField] public Vector3 HalfExtents { get; set; } = new Vector3(0.5f, 0.5f, 0.5f);

        protected override bool Initialize()
        {
            base.Initialize();
            NativeGeometry.halfExtents = new agx.Vec3(HalfExtents.x, HalfExtents.y, HalfExtents.z);
            return true;
        }
    }

    public class Cylinder : Shape
    {
        [field: SerializeField] public float Radius { get; set; } = 0.5f;

        protected override bool Initialize()
        {
            base.Initialize();
            // This stub passes only the radius to the native geometry; AGXUnity's Cylinder also
            // has a height that sizes its native cylinder.
            NativeGeometry.radius = Radius;
            return true;
        }
    }

    public class HeightField : Shape { }
}
