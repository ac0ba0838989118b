/*
 * Records particle state for objects that have a BladeParticlesFXComponent. For each particle
 * system under the object, it captures emission enabled, isPlaying, and shape position and scale.
 * HasToRecord builds a fresh snapshot and returns true when it differs from the last written one,
 * or on the first frame. DoRecord then writes that same snapshot and keeps it as the new baseline.
 * HasToRecord must therefore run before DoRecord, because DoRecord uses the currentStatus that
 * HasToRecord left behind.
 */
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayParticleShapeSystemRecorder : ReplayBaseRecorder
    {
        private ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData status;
        private ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData currentStatus;
        private ParticleSystem[] particles;

        public override RecorderID ID => RecorderID.PARTICLE_SHAPE_SYSTEM;

        protected override void Init()
        {
            particles = GetComponentsInChildren<ParticleSystem>();
            // Init captures the starting state so the first comparison has a baseline. It must run
            // after particles is filled.
            status = GetCurrentStatus();
            currentStatus = status;
        }

        protected override void WriteDefaultData()
        {
            // The count is written as a short, and the player reads it back as length.
            Writer.Write((short)particles.Length);
        }

        protected override void DoRecord()
        {
            // The written snapshot becomes the baseline that the next HasToRecord call compares
            // against.
            status = currentStatus;
            status.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            currentStatus = GetCurrentStatus();
            return !currentStatus.Equals(status) || FirstFrame;
        }

        private ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData GetCurrentStatus()
        {
            var data = new List<ReplayParticleShapeSystemData>();
            for (int i = 0; i < particles.Length; i++)
            {
                data.Add(new ReplayParticleShapeSystemData(particles[i].emission.enabled, particles[i].isPlaying, particles[i].shape.position, particles[i].shape.scale));
            }
            return new ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData(data, false);
        }

        public override bool ShouldAddRecorder ()
        {
            return ObjectUtil.IsNotNull(GetComponent<BladeParticlesFXComponent>());
        }
        
        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 10;
        }
    }
}
