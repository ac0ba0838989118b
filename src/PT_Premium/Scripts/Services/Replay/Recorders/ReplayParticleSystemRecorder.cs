/*
 * Records particle state for objects that have a particle system below them and no
 * BladeParticlesFXComponent. Objects with that component are covered by
 * ReplayParticleShapeSystemRecorder instead. Each snapshot holds, per system, emission enabled,
 * the constant start lifetime, activeInHierarchy and isPlaying. HasToRecord builds the snapshot,
 * and DoRecord writes it and keeps it as the new baseline. A write therefore happens only after a
 * change or on the first frame.
 */
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayParticleSystemRecorder : ReplayBaseRecorder
	{
		private ReplayMultipleParticleSystemsData status;
		private ReplayMultipleParticleSystemsData currentStatus; 
		private ParticleSystem[] particles;
		
		public override RecorderID ID => RecorderID.PARTICLE_SYSTEM;

		protected override void Init()
		{
		    particles = GetComponentsInChildren<ParticleSystem>();
		    // The starting state is the baseline, so an unchanged system writes only on the first
		    // frame.
		    status = GetCurrentStatus();
		    currentStatus = status;
		}

		protected override void WriteDefaultData()
		{
			Writer.Write((short)particles.Length);
		}

		protected override void DoRecord()
		{
		    status = currentStatus;
		    status.Write(Writer);
		}

		protected override bool HasToRecord()
		{
            currentStatus = GetCurrentStatus();
            return !currentStatus.Equals(status) || FirstFrame;
		}

		private ReplayMultipleParticleSystemsData GetCurrentStatus()
		{
			var particlesData = new List<ReplayParticleSystemData>();
			for (int i = 0; i < particles.Length; i++)
			{
				// Only the constant part of the start lifetime is read.
				particlesData.Add(new ReplayParticleSystemData(
					particles[i].emission.enabled, 
					particles[i].main.startLifetime.constant,
					particles[i].gameObject.activeInHierarchy,
					particles[i].isPlaying, 
					false));
			}
			return  new ReplayMultipleParticleSystemsData(particlesData, false);
		}

		public override bool ShouldAddRecorder ()
		{
		    ParticleSystem particle = GetComponentInChildren<ParticleSystem> ();
		    BladeParticlesFXComponent bladeParticlesFxComponent = GetComponent<BladeParticlesFXComponent> ();

		    // Because of this check, at most one of the two particle recorders is added to an
		    // object.
		    return ObjectUtil.IsNotNull(particle) && ObjectUtil.IsNull(bladeParticlesFxComponent);
		}
	    
		public override void DefaultConfiguration()
		{
			base.DefaultConfiguration();
			Rate = 10;
		}
	}
}
