/*
 * Rebuilds playback for one recorded object. It reads the object's recorder blocks and, for each
 * known recorder ID, adds, injects, initializes and loads a matching player component. Later it
 * drives every player to a frame. A recorder type is paired with the concrete type whose name has
 * "Recorder" replaced by "Player".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayPlayController
    {
        private const string logTag = "ReplayPlayController";

        /// <summary>
        /// Built once and shared by every controller.
        /// </summary>
        private static Dictionary<RecorderID, Type> playerTypes;

        public GameObject GameObject { get; private set; }
        public List<IReplayPlayer> Players { get; } = new List<IReplayPlayer>();
        public List<RecorderID> Recorders { get; } = new List<RecorderID>();

        private static Dictionary<RecorderID, Type> PlayerTypes
        {
            get
            {
                if (playerTypes == null)
                {
                    // Keyed by simple type name; two concrete player types with the same name make
                    // ToDictionary throw.
                    Dictionary<string, Type> players = typeof(IReplayPlayer).Assembly.GetTypes()
                        .Where(type => typeof(IReplayPlayer).IsAssignableFrom(type) && !type.IsAbstract)
                        .ToDictionary(type => type.Name);
                    playerTypes = new Dictionary<RecorderID, Type>();
                    foreach (Type recorder in ReplayRecordController.RecorderTypes)
                    {
                        // The ID comes from an instance made without running constructors or field
                        // initializers, so a recorder's ID must not depend on them.
                        RecorderID id = ((ReplayBaseRecorder)RuntimeHelpers.GetUninitializedObject(recorder)).ID;
                        // For example, a recorder class PositionRecorder pairs with
                        // PositionPlayer; a recorder without such a player gets no entry.
                        if (players.TryGetValue(recorder.Name.Replace("Recorder", "Player"), out Type player))
                        {
                            playerTypes[id] = player;
                        }
                    }
                }
                return playerTypes;
            }
        }

        public ReplayPlayController(GameObject go, BinaryReader reader, DiContainer container, int lastIndex)
        {
            GameObject = go;
            // Each block is a 16-bit recorder ID, a 32-bit length and that many bytes. The bytes
            // are read even when the block is then skipped, so the shared reader stays aligned for
            // the next block and the next object.
            for (short count = reader.ReadInt16(); count > 0; count--)
            {
                RecorderID id = (RecorderID)reader.ReadInt16();
                int length = reader.ReadInt32();
                byte[] data = reader.ReadBytes(length);
                // ReadBytes returns fewer bytes when the stream ends early; the
                // EndOfStreamException is an IOException.
                if (data.Length < length)
                {
                    throw new EndOfStreamException("The recording ends within the data of " + id);
                }
                // A missing object or an ID without a player drops only that block.
                if (ObjectUtil.IsNull(go) || !PlayerTypes.TryGetValue(id, out Type type))
                {
                    Debug.LogWarning(logTag + " " + id + " of " + (ObjectUtil.IsNull(go) ? "an object not found" : go.name) + " has no player: left out");
                    continue;
                }

                // Injection comes before InitPlayer, and InitPlayer before LoadData; each player
                // reads its own stream over its block's bytes.
                IReplayPlayer player = (IReplayPlayer)go.AddComponent(type);
                container.Inject(player);
                player.InitPlayer();
                player.LoadData(new BinaryReader(new MemoryStream(data)), lastIndex);
                // Players and Recorders grow together, so index i in one matches index i in the
                // other.
                Players.Add(player);
                Recorders.Add(id);
            }
        }

        public void Play(int index)
        {
            foreach (IReplayPlayer player in Players)
            {
                // Players that loaded no frames are skipped.
                if (player.RecordedFrames > 0)
                {
                    player.Play(index);
                }
            }
        }
    }
}
