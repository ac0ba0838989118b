/*
 * Records one object. On construction it adds a component of every concrete ReplayBaseRecorder
 * type, keeps those that inject and agree to be added, and starts them. Record forwards each frame
 * index to the recorders still alive. ToFile writes the object block that
 * ReplayFileManager.NextObject and ReplayPlayController read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Services.Registry;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayRecordController
    {
        /// <summary>
        /// Written before each object block; NextObject checks a tag against this and the end tag.
        /// </summary>
        public const string ObjectTag = "@GO";
        private const string logTag = "ReplayRecordController";

        /// <summary>
        /// Cached and sorted by full name so every controller adds recorders in the same order.
        /// </summary>
        private static List<Type> recorderTypes;

        private readonly GameObject go;
        /// <summary>
        /// Written into the object block; on replay it is only logged.
        /// </summary>
        private readonly bool pi;
        private readonly List<ReplayBaseRecorder> recorders = new List<ReplayBaseRecorder>();

        public static List<Type> RecorderTypes
        {
            get
            {
                return recorderTypes ?? (recorderTypes = typeof(ReplayBaseRecorder).Assembly.GetTypes()
                    .Where(type => type.IsSubclassOf(typeof(ReplayBaseRecorder)) && !type.IsAbstract)
                    .OrderBy(type => type.FullName).ToList());
            }
        }

        public ReplayRecordController(GameObject go, DiContainer container, bool PI)
        {
            this.go = go;
            this.pi = PI;

            foreach (Type type in RecorderTypes)
            {
                // The component is added before injection so a failed injection can destroy it and
                // move on.
                ReplayBaseRecorder recorder = (ReplayBaseRecorder)go.AddComponent(type);
                try
                {
                    container.Inject(recorder);
                }
                catch (ZenjectException e)
                {
                    Debug.LogWarning(logTag + " " + type.Name + " left out of " + go.name + ": " + e.Message);
                    UnityEngine.Object.Destroy(recorder);
                    continue;
                }

                // ShouldAddRecorder is asked after injection, so it can use injected services.
                if (recorder.ShouldAddRecorder())
                {
                    recorders.Add(recorder);
                }
                else
                {
                    UnityEngine.Object.Destroy(recorder);
                }
            }

            // Recorders start only after every type has been tried.
            foreach (ReplayBaseRecorder recorder in recorders)
            {
                recorder.StartRecorder();
            }
        }

        public void Record(int index)
        {
            foreach (ReplayBaseRecorder recorder in recorders)
            {
                // Recorders destroyed since construction are skipped.
                if (ObjectUtil.IsNotNull(recorder))
                {
                    recorder.Record(index);
                }
            }
        }

        public void ToFile(BinaryWriter writer, bool stopRecorders)
        {
            // Only live recorders are counted and written, so the count matches the blocks that
            // follow.
            List<ReplayBaseRecorder> live = recorders.Where(ObjectUtil.IsNotNull).ToList();
            RegistrableIdentity identity = go.GetComponent<RegistrableIdentity>();
            ReplayIdentity replayIdentity = go.GetComponent<ReplayIdentity>();

            // Block layout: tag, prefab name or empty string, instance ID or 0, object name, pi
            // flag, recorder count, then each recorder's own data; SceneReplayService.LoadObject
            // and ReplayPlayController read it in this order.
            writer.Write(ObjectTag);
            // An empty prefab name makes the replay look up an existing scene object by instance
            // ID instead of spawning one.
            writer.Write(ObjectUtil.IsNotNull(replayIdentity) && replayIdentity.prefabName != null ? replayIdentity.prefabName : string.Empty);
            writer.Write(ObjectUtil.IsNotNull(identity) ? identity.InstanceID : 0);
            writer.Write(go.name);
            writer.Write(pi);
            writer.Write((short)live.Count);

            foreach (ReplayBaseRecorder recorder in live)
            {
                recorder.ToFile(writer);
                Debug.Log(string.Format("{0} {1}: {2} wrote {3} frames", logTag, go.name, recorder.ID, recorder.RecordedFrames));
                // With stopRecorders false, the block can be written while recording continues.
                if (stopRecorders)
                {
                    recorder.StopRecorder();
                }
            }
        }
    }
}
