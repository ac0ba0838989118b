/*
 * Replays the state of each particle system under this object: emission enabled, start lifetime,
 * game object active flag, and playing or stopped. The data is the particle count followed by
 * index-tagged snapshots that end at -1. Play applies a snapshot only when it differs from the
 * last one applied, and pairs entry i with particles[i].
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayParticleSystemPlayer : ReplayBasePlayer<ReplayMultipleParticleSystemsData>
	{
		private int length;
		private ParticleSystem[] particles;
		private ReplayMultipleParticleSystemsData lastStatus;

		public override void InitPlayer()
		{
			particles = GetComponentsInChildren<ParticleSystem>();
			// This empty snapshot is the first baseline for the comparison in Play.
			lastStatus = new ReplayMultipleParticleSystemsData();
		}

		public override void LoadDefaultData(BinaryReader reader)
		{
			length = reader.ReadInt16();
		}

		public override void LoadData(BinaryReader reader, int lastIndex)
		{
			LoadDefaultData(reader);
			for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
			{
				var data = new ReplayMultipleParticleSystemsData(length);
				data.Read(reader);
				RecordData.Add(index, data);
			}
			RecordData.FinishTimeline(lastIndex);
		}

		protected override void DoDestroy()
		{
			particles = null;
		}

		public override void Play(int index)
		{
			ReplayMultipleParticleSystemsData playerStatus = RecordData.Get(index);
			if (!playerStatus.Equals(lastStatus))
			{
                lastStatus = playerStatus;
                // length comes from the recording and must not exceed particles.Length.
                for (int i = 0; i < length; i++)
				{
                    var emission = particles[i].emission;
                    if (emission.enabled != playerStatus.ReplayParticleSystemsData[i].EmissionEnabled)
                    {
                        emission.enabled = playerStatus.ReplayParticleSystemsData[i].EmissionEnabled;
                    }
                    var main = particles[i].main;
                    // The start lifetime is set on every applied snapshot from the single value
                    // the recorder captured.
                    main.startLifetime = playerStatus.ReplayParticleSystemsData[i].StartLifeTime;
                    // The game object is activated before Play is called, so a system that is
                    // switched back on can start playing.
                    particles[i].gameObject.SetActive(playerStatus.ReplayParticleSystemsData[i].GoEnabled);
                    if (playerStatus.ReplayParticleSystemsData[i].IsEmitting)
                    {
                        particles[i].Play();
                    }
                    else
                    {
                        particles[i].Stop();
                    }
                }
			}
		}
	}
}
