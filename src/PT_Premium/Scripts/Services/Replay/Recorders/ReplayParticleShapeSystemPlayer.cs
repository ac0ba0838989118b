/*
 * Replays the state of each particle system under this object: emission enabled, playing or
 * stopped, and shape position and scale. LoadData reads the particle count, then reads
 * index-tagged snapshots until it reaches -1. Play fetches the snapshot for an index and applies
 * it only when it differs from the last applied one. Snapshot entry i is applied to particles[i],
 * in the order GetComponentsInChildren returns them.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayParticleShapeSystemPlayer : ReplayBasePlayer<ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData>
	{
		private int length;
		private ParticleSystem[] particles;
		private ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData lastStatus;
		public override void InitPlayer()
		{
            particles = GetComponentsInChildren<ParticleSystem>();
            // This starts as an empty snapshot, which serves as the first baseline for the
            // comparison in Play.
            lastStatus = new ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData();
        }

		public override void LoadDefaultData(BinaryReader reader)
		{
			// length drives the loop in Play, so it must not exceed the number of particle systems
			// found in InitPlayer.
			length = reader.ReadInt16();
		}

		public override void LoadData(BinaryReader reader, int lastIndex)
		{
            LoadDefaultData(reader);
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                var data = new ReplayParticleShapeSystemData.ReplayMultipleParticleShapeSystemsData(length);
                data.Read(reader);
                RecordData.Add(index, data);
            }
            RecordData.FinishTimeline(lastIndex);
        }

        protected override void DoDestroy()
        {
            // Dropping the array here means Play must not run after destruction.
            particles = null;
        }

        public override void Play(int index)
		{
            var playerStatus = RecordData.Get(index);
            // Unchanged frames skip all particle calls, including Play and Stop.
            if (!playerStatus.Equals(lastStatus))
            {
                lastStatus = playerStatus;
                for (int i = 0; i < length; i++)
                {
                    // The emission and shape modules are Unity handles whose setters write
                    // straight into the particle system, so nothing has to be assigned back.
                    var emission = particles[i].emission;
                    if (emission.enabled != playerStatus.ReplayParticleShapeSystemsData[i].EmissionEnabled)
                    {
                        emission.enabled = playerStatus.ReplayParticleShapeSystemsData[i].EmissionEnabled;
                    }
                    // Play or Stop is called on every applied snapshot, even when the system is
                    // already in that state.
                    if (playerStatus.ReplayParticleShapeSystemsData[i].IsEmitting)
                    {
                        particles[i].Play();
                    }
                    else
                    {
                        particles[i].Stop();
                    }
                    var shape = particles[i].shape;
                    // Position and scale are assigned only when they differ from the current
                    // values.
                    if (shape.position != playerStatus.ReplayParticleShapeSystemsData[i].ShapePosition)
                    {
                        shape.position = playerStatus.ReplayParticleShapeSystemsData[i].ShapePosition;
                    }
                    if (shape.scale != playerStatus.ReplayParticleShapeSystemsData[i].ShapeScale)
                    {
                        shape.scale = playerStatus.ReplayParticleShapeSystemsData[i].ShapeScale;
                    }
                }
            }
        }
	}
}
