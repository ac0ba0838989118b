/*
 * Particle-based solid cargo whose mass is only a stored number clamped to the payload. It uses
 * its own Rigidbody as the cargo body and reports localPosition as its position.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ParticlesCargo : BaseSolidCargo
    {
        [Header("Joint Settings")]
        public Vector3 localPosition;

        private Rigidbody emptyRB;
        private bool hasInit =false;
        public override float Mass { get { return mass; } }

        public override Type CargoType { get { return Type.PhysicParticles; } }

        public override Vector3 LocalPosition { get { return localPosition; } }

        public override void Init(VehiclePhysics.VehicleBase vehicleBase)
        {
            // Only the first Init runs; later calls keep the Rigidbody found then.
            if (hasInit)
                return;
            emptyRB = GetComponent<Rigidbody>();
            hasInit = true;
        }
        public override Rigidbody CargoBody
        {
            get
            {
                return emptyRB;
            }
        }

        public override void SetMass(float m)
        {
            // E.g. a payload of 5000 turns 6000 into 5000 and -10 into 0.
            mass = Mathf.Clamp(m, 0, payload);
        }

        public override void SetLocalPosition(Vector3 localPosition)
        {
            this.localPosition = localPosition;
        }
    }
}
