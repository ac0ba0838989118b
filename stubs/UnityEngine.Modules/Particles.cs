// Stand-in for Unity's particle system module: play state and module settings held on the component; no particles are simulated.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing, paused;
        [SerializeField] bool emissionEnabled = true;
        [SerializeField] Burst[] bursts = new Burst[0];
        [SerializeField] MinMaxCurve startLifetime = 5f, startSpeed = 5f;
        [SerializeField] Vector3 shapePosition, shapeScale = Vector3.one;

        public bool isPlaying => playing && !paused;
        public bool isEmitting => isPlaying && emissionEnabled;

        // Module structs write through to the system, as Unity's do.
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        // Like Unity's, these act on this system and the systems below it.
        public void Play() => Each(p => { p.playing = true; p.paused = false; });
        public void Stop() => Each(p => { p.playing = false; p.paused = false; });
        // Fast-forwards the (unsimulated) particles and leaves the system paused, as Unity does.
        public void Simulate(float t) => Each(p => { p.playing = true; p.paused = true; });

        void Each(Action<ParticleSystem> act)
        {
            // A system with no game object acts on itself alone; in Unity every component has a
            // game object.
            if (gameObject == null) act(this);
            else foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct Burst
        {
            public float time;
            public short minCount, maxCount;
            public Burst(float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public void SetBursts(Burst[] bursts) => ps.bursts = (Burst[])bursts.Clone();
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public Vector3 position { get => ps.shapePosition; set => ps.shapePosition = value; }
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
        }
    }
}
