using TellaDor.Services.Registry;
using UnityEngine;
using UnityEngine.Networking;

namespace Host
{
    public static partial class Vehicles
    {
        // The CAT 374's arm as its model holds it (swing, boom, stick and bucket with their cylinders): the network sends
        // its parts' poses, the replay records and plays them
        internal static void ExcavatorParts()
        {
            // The moving parts are read from under FakeVehicle, by name.
            var physics = Resources.Load<GameObject>("Vehicles/" + Excavator + "/Physics");
            var fake = physics.transform.Find("FakeVehicle");
            Transform Part(string name) => MovingPart(fake, name);
            var arm = physics.AddComponent<ExcavatorDescriptor>();
            arm.swingAxis = Part("Swing");
            arm.boomAxis = Part("BoomHinge");
            arm.armAxis = Part("StickHinge");
            arm.bucketAxis = Part("BucketHinge");
            // The cylinder's axis and piston are the same transform; its link is the hinge it
            // drives.
            arm.boomCylinder = new MachineryDescriptor.Cylinder { axis = Part("BoomCylinder"), piston = Part("BoomCylinder"), link = Part("BoomHinge") };
            arm.armCylinder = new MachineryDescriptor.Cylinder { axis = Part("StickCylinder"), piston = Part("StickCylinder"), link = Part("StickHinge") };
            arm.bucketCylinder = new MachineryDescriptor.Cylinder { axis = Part("BucketCylinder"), piston = Part("BucketCylinder"), link = Part("BucketHinge") };
            arm.bellcrank = new MachineryDescriptor.Bellcrank { axis = Part("BucketHinge"), front = Part("BucketHinge"), bucketAxis = Part("BucketHinge"), bucketLink = Part("BucketCylinder") };
            Recorded(physics, "Vehicles/" + Excavator + "/Physics");
            // The owning client has authority over the object, so the poses come from that client.
            physics.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            NetAuthorityBehaviour.AddTo(physics, typeof(ExcavatorTransformsSync));
            physics.AddComponent<Network.NetLog>();
        }

        // A joint's moving body (its reference object), or the joint where it joins none
        internal static Transform MovingPart(Transform fake, string name) =>
            fake.Find(name).GetComponent<AGXUnity.Constraint>().AttachmentPair.ReferenceObject?.transform ?? fake.Find(name);

        // The D6 XE's blade and ripper and its tracks' animators as its model holds them: the network sends the blade's
        // and ripper's poses and the tracks' animation
        internal static void DozerParts()
        {
            var physics = Resources.Load<GameObject>("Vehicles/" + Dozer + "/Physics");
            var fake = physics.transform.Find("FakeVehicle");
            // Unlike the excavator, these parts are the joints' own transforms, not their moving
            // bodies.
            Transform Part(string name) => fake.Find(name);
            MachineryDescriptor.Cylinder Cylinder(string name, string link) => new MachineryDescriptor.Cylinder { axis = Part(name), piston = Part(name), link = Part(link) };
            var blade = physics.AddComponent<MachineryBladeDescriptor>();
            blade.liftAngle = Part("BladeLiftCylinder");
            blade.tiltAngle = Part("BladeTilt");
            blade.liftCylinder = Cylinder("BladeLiftCylinder", "BladeTilt");
            blade.tiltCylinder = Cylinder("BladeTilt", "BladeInclination");
            var ripper = physics.AddComponent<RipperDescriptor>();
            ripper.liftAngle = Part("RipperHinge");
            ripper.tiltAngle = Part("RipperTiltHinge");
            ripper.liftCylinder = Cylinder("RipperLiftCylinder", "RipperHinge");
            ripper.tiltCylinder = Cylinder("RipperTiltCylinder", "RipperTiltHinge");
            var tracks = physics.AddComponent<TracksDescriptor>();
            // The animators must sit on LeftTrack and RightTrack themselves.
            tracks.leftTrack = Part("LeftTrack").GetComponent<Animator>();
            tracks.rightTrack = Part("RightTrack").GetComponent<Animator>();
            NetAuthorityBehaviour.AddTo(physics, typeof(BulldozerTransformSync));
            NetAuthorityBehaviour.AddTo(physics, typeof(MachineryTrackAnimationSync));
        }

        // A machine's piece that the replay records and creates again by its resource name
        static void Recorded(GameObject go, string resource)
        {
            // The replay creates the piece again by this resource name, so it must match the path
            // the piece loads from.
            go.AddComponent<TellaDor.Services.Replay.ReplayIdentity>().prefabName = resource;
            // Adds the piece to the replay registry.
            go.AddComponent<RegistrableIdentity>().registryTypes.Add(RegistryType.Replay);
        }
    }
}
