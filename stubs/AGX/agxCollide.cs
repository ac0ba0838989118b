// Stands in for AGX Dynamics (agxCollide): geometries as value holders; only boxes meet (agxSDK.Contacts): sensor boxes, solid boxes that run into each other and the boxes that rest on others.
using agx;

namespace agxCollide
{
    public class Geometry
    {
        static uint count;
        readonly uint id = ++count;
        readonly Uuid uuid = new Uuid();
        Material material;
        internal string name = "";
        internal bool sensor;
        internal RigidBody body;
        internal double radius;
        internal Vec3? halfExtents;
        internal AffineMatrix4x4 localTransform = new AffineMatrix4x4(Quat.Identity, new Vec3());

        public uint getId() => id;
        public uint getIndex() => id;
        public Uuid getUuid() => uuid;
        public string getName() => name;
        public bool isSensor() => sensor;
        public RigidBody getRigidBody() => body;
        /// <summary>
        /// Gives the current body because nothing in these stubs merges bodies (split always fails
        /// here), whereas AGX gives the body the geometry had before a merge.
        /// </summary>
        public RigidBody getOriginalBody() => body;
        public Material getMaterial() => material;
        public void setMaterial(Material m) => material = m;
        public void setLocalTransform(AffineMatrix4x4 m) => localTransform = m;
    }

    public class GeometryPair
    {
        public Geometry first, second;
        public GeometryPair(Geometry first, Geometry second) { this.first = first; this.second = second; }
        public bool contains(Geometry g) => g != null && (first == g || second == g);
        public void ReturnToPool() { }
    }

    public class GeometryContact
    {
        readonly Geometry[] geometries;
        public GeometryContact(Geometry first, Geometry second) { geometries = new[] { first, second }; }
        public Geometry geometry(uint index) => geometries[index];
        public RigidBody rigidBody(uint index) => geometries[index]?.getRigidBody();
        public GeometryPair getGeometryPair() => new GeometryPair(geometries[0], geometries[1]);
        public Vec3 calculateRelativeVelocity()
        {
            Vec3 a = rigidBody(0)?.getVelocity() ?? new Vec3(), b = rigidBody(1)?.getVelocity() ?? new Vec3();
            return Vec3.Minus(a, b);
        }
    }
}
