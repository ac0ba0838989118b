using System.Collections.Generic;
using AGXUnity.Utils;
using TellaDor.Graphics;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Host
{
    // Networked and recorded scene objects beside ReplayNet's: the quarry's warning light and its gate's panel, whose colours
    // blink, and what the parked truck's prefab carries besides its variants
    public static class QuarrySignalsNet
    {
        /// <summary>
        /// These ids sit apart from ReplayNet's 9001 to 9005, since each one is a scene object's
        /// instanceID.
        /// </summary>
        public const int WarningLightId = 9101, GatePanelId = 9102, WalkerId = 9103;

        /// <summary>
        /// The components go onto the loaded resources, so this should run once per session.
        /// </summary>
        public static void Register()
        {
            // The dumper's graphic piece goes to the instructor's layer on a station that does not drive it
            var dumper = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            NetAuthorityBehaviour.AddTo(dumper, typeof(GraphicLayerNetBehaviour));
            // and its AGX bodies, whose physics a station that does not drive it turns over to the network
            NetAuthorityBehaviour.AddTo(dumper, typeof(RigidBodiesNetBehaviour));
            // and its load's sand mounds show the percentage that it sends (it finds them when it starts, as the load's syncs)
            dumper.AddComponent<VPPLoadManagerSync>().sendRate = 6;

            // The backhoe's rotary light goes to the beacon's place on its model, which the network knows
            Resources.Load<GameObject>("Vehicles/" + Vehicles.Backhoe + "/Model").AddComponent<NetworkIdentity>();
            var lights = Resources.Load<GameObject>("Vehicles/" + Vehicles.Backhoe + "/Lights");
            lights.AddComponent<NetworkIdentity>();
            NetAuthorityBehaviour.AddTo(lights, typeof(AttachRotaryLightSync));
            // and its dust, which the root creates on the network, names the model whose pivot carries it
            var dust = Resources.Load<GameObject>("Vehicles/" + Vehicles.Backhoe + "/Dust");
            // GetOrAddComponent keeps any tags that a MultiTag on the dust already has.
            var tags = dust.GetOrAddComponent<MultiTag>();
            tags.Tags.Add(Tags.SetParentSync);
            tags.Tags.Add(Tags.DustParticle);
            NetAuthorityBehaviour.AddTo(dust, typeof(AttachToVehicleGraphicUnsync));
        }

        public static void Scenery(GameObject truck)
        {
            // The lamp's body and its bulb: its colour and the bulb's glow
            var light = ReplayNet.SceneObject("WarningLight", WarningLightId, new Vector3(-14f, 0f, 16f));
            var bulb = ReplayNet.Child(light, "Bulb");
            var colors = light.AddComponent<MaterialColorDescriptor>();
            // Order matters: Blink sets _Color on renderer 0 (the lamp's body) and _EmissionColor
            // on renderer 1 (the bulb).
            colors.renderers = new Renderer[] { light.AddComponent<MeshRenderer>(), bulb.AddComponent<MeshRenderer>() };
            foreach (var renderer in colors.renderers)
                renderer.sharedMaterials = new[] { new Material((Shader)null) { name = "Lamp" } };
            NetAuthorityBehaviour.AddTo(light, typeof(ColorMaterialSync));
            // Its reflector turns a quarter each second
            light.AddComponent<MultipleTransformsDescriptor>().transforms = new List<Transform> { ReplayNet.Child(light, "Reflector").transform };
            // Basic reads the NetworkIdentity that SceneObject added.
            Basic(light);

            var panel = ReplayNet.SceneObject("GatePanel", GatePanelId, new Vector3(-14f, 0f, 12f));
            var images = panel.AddComponent<ImageColorDescriptor>();
            // Blink lights images[0] red as stop and images[1] green as go, so this order must
            // stay.
            images.images = new[] { ReplayNet.Child(panel, "Stop").AddComponent<Image>(), ReplayNet.Child(panel, "Go").AddComponent<Image>() };
            NetAuthorityBehaviour.AddTo(panel, typeof(ColorImageSync));
            // Its barrier, a kinematic body that rises for go: its sync sends the body's pose, the recording holds it
            var barrier = ReplayNet.Child(panel, "Barrier").AddComponent<AGXUnity.RigidBody>();
            barrier.MotionControl = agx.RigidBody.MotionControl.KINEMATICS;
            panel.AddComponent<AGXKinematicRigidbodySync>().agxRigidbodies = new[] { barrier };
            panel.AddComponent<AGXMultipleTransformsDescriptor>().Transforms = new List<Transform> { barrier.transform };
            // The replay's colours are the recording's
            if (Replay.Mode?.IsReplayMode() != true)
                panel.AddComponent<Blink>().Set(colors, images);

            // A walker of the free routes, whose animator's pace its sync sends
            var walker = ReplayNet.SceneObject("Walker", WalkerId, new Vector3(-16f, 0f, 30f));
            walker.AddComponent<CrossingEntityMovement>().crossingDistance = 30f;
            var animator = ReplayNet.Child(walker, "Body").AddComponent<Animator>();
            // km/h to m/s, so 5.4 km/h becomes 1.5. It is set once, from the speed at setup.
            animator.SetFloat("Speed", walker.GetComponent<CrossingEntityMovement>().kmhSpeed / 3.6f);
            walker.AddComponent<FreeRouteEntityAnimationDescriptor>()._animator = animator;
            NetAuthorityBehaviour.AddTo(walker, typeof(FreeRouteEntityAnimationSync));

            // The truck's cargo of sand: its colours, its animation, and its scale and lights
            var sand = truck.transform.Find("Cargo/SandLow").gameObject;
            var material = sand.AddComponent<MaterialDescriptor>();
            material.renderers = new Renderer[] { sand.AddComponent<MeshRenderer>() };
            material.blockColors = new[] { new Material((Shader)null) { name = "SandDry" }, new Material((Shader)null) { name = "SandWet" } };
            // Element 1 selects the second block colour, "SandWet".
            material.BlockColorElement = 1;
            // The cargo clip starts at half its normalized length.
            truck.AddComponent<Animator>().Play("Cargo", 0, 0.5f);
            // its scale's sync; the replay shows the pieces that showed (its variants and cargo)
            truck.AddComponent<MultiTag>().Tags.AddRange(new[] { Tags.ScaleSync, Tags.ReplayMultipleActiveStatus });
            var graphics = truck.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
            graphics.ChasisRenderer = truck.AddComponent<MeshRenderer>();
            graphics.DipLight = ReplayNet.Child(truck, "DipLight");
            foreach (var sync in new[] { typeof(MaterialSync), typeof(TrafficVehiclesSandCargoAnimationSync), typeof(ScaleSync), typeof(TrafficVehicleLightSync) })
                NetAuthorityBehaviour.AddTo(truck, sync);
        }

        // Its transform is never synced: the basic sync only sets its identity up and goes
        static void Basic(GameObject go)
        {
            NetAuthorityBehaviour.AddTo(go, typeof(GameObjectBasicSync));
            var identity = go.GetComponent<NetworkIdentity>();
            Debug.Log("[GameObjectBasicSync] " + go.name + ": identity set up (server only " + identity.serverOnly + ", local player authority "
                + identity.localPlayerAuthority + "), no transform sync");
        }

        // The warning light and the panel blink: amber and off, the panel's stop and go, each second; the light's reflector turns
        public class Blink : MonoBehaviour
        {
            static readonly Color Amber = new Color(1f, 0.6f, 0f, 1f), Dark = new Color(0f, 0f, 0f, 1f);
            MaterialColorDescriptor colors;
            ImageColorDescriptor images;
            AGXUnity.RigidBody barrier;
            int second = -1;

            public void Set(MaterialColorDescriptor lamp, ImageColorDescriptor panel)
            {
                colors = lamp;
                images = panel;
                barrier = panel.GetComponent<AGXKinematicRigidbodySync>().agxRigidbodies[0];
            }

            void Update()
            {
                // This acts once per whole second. second starts at -1, so the first frame always
                // applies.
                if (Mathf.FloorToInt(Time.time) == second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                // Even seconds are on: amber lamp, red stop and gray go, with the barrier down.
                // Odd seconds are off: dark lamp, gray stop and green go, with the barrier at 80
                // deg.
                bool on = second % 2 == 0;
                colors.renderers[0].material.SetColor("_Color", on ? Amber : Dark);
                colors.renderers[1].material.SetColor("_EmissionColor", on ? Amber : Dark);
                images.images[0].color = on ? Color.red : Color.gray;
                images.images[1].color = on ? Color.gray : Color.green;
                // 90 deg × (second % 4) steps the reflector through 0, 90, 180 and 270.
                colors.GetComponent<MultipleTransformsDescriptor>().transforms[0].localRotation = Quaternion.Euler(0f, 90f * (second % 4), 0f);
                // Until the barrier's native body exists, the rotation is skipped.
                barrier.Native?.setRotation(Quaternion.Euler(0f, 0f, on ? 0f : 80f).ToHandedQuat());
            }
        }
    }
}
