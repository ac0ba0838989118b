/*
 * Records and replays the active state of an object and all its descendants as one list of flags.
 * Both recorder and player gather GameObjects with the same depth-first traversal, root first, so
 * flag i always refers to the same object; for a root with children A (which has child A1) and B
 * the order is root, A, A1, B. The recorder writes the object count as a 16-bit header and writes
 * a frame whenever any activeInHierarchy value differs from the last written frame. The player
 * reads the header, loads index-prefixed frames until -1, and applies each flag with SetActive.
 */
using TellaDor.Services.Replay.DataTypes;
using TellaDor.UserInput;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayMultipleActiveStatusRecorder : ReplayBaseRecorder
    {
        /// <summary>
        /// Filled once in Init; the frame layout depends on this order.
        /// </summary>
        private List<GameObject> _hierarchy = new List<GameObject>();

        /// <summary>
        /// data is the last frame written, and currentData is the latest snapshot from HasToRecord.
        /// </summary>
        ReplayMultipleBoolData data;
        ReplayMultipleBoolData currentData;

        public override RecorderID ID
        {
            get { return RecorderID.ACTIVE_MULTIPLE_STATUS; }
        }
    

        protected override void Init()
        {
            // Cleared first so a second Init call does not append the hierarchy again.
            _hierarchy.Clear();
            CollectHierarchyTransforms(this.transform, _hierarchy);
            data = GetCurrentStatus();
            currentData = data;
        }
      
        public override bool ShouldAddRecorder()
        {
            MultiTag tag = GetComponent<MultiTag>();
            return tag != null && tag.ContainsTag(Tags.ReplayMultipleActiveStatus);
        }

        protected override void DoRecord()
        {
            // Writes the snapshot taken by the HasToRecord call just before it, and keeps it as
            // the baseline for the next comparison.
            data = currentData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Sampled on every check; this is the only place currentData is refreshed after Init.
            currentData = GetCurrentStatus();

            // Comparison is against the last written frame, not the previous check, so a change is
            // recorded once and then stays equal until the next change.
            return (!data.Equals(currentData) || FirstFrame);
        }

        protected override void WriteDefaultData()
        {
            // Header is the number of objects; the player uses it to size each
            // ReplayMultipleBoolData before reading.
            Writer.Write((short)GetCurrentStatus().Status.Count);
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 3;
        }

        private ReplayMultipleBoolData GetCurrentStatus() {
            List<bool> status = new List<bool>();
            for (int index = 0; index < _hierarchy.Count; index++)
            {
                // Uses activeInHierarchy, so an object counts as inactive when any ancestor is
                // inactive.
                status.Add(_hierarchy[index].activeInHierarchy);
            }
            return new ReplayMultipleBoolData(status);
        }


        /// <summary>
        /// Pre-order recursion: the parent is added before its children, and children come in
        /// transform order.
        /// </summary>
        private void CollectHierarchyTransforms(Transform root, List<GameObject> hierarchy)
        {
            hierarchy.Add(root.gameObject);

            foreach (Transform child in root)
                CollectHierarchyTransforms(child,hierarchy);
        }
    }

    public class ReplayMultipleActiveStatusPlayer : ReplayBasePlayer<ReplayMultipleBoolData> {

        /// <summary>
        /// Flag count read from the header, used to size each loaded frame.
        /// </summary>
        int length;

        private List<GameObject> _hierarchy = new List<GameObject>();

        /// <summary>
        /// Collects the same ordered list as the recorder; a hierarchy that differs from the
        /// recorded one shifts which object gets which flag.
        /// </summary>
        public override void InitPlayer()
        {
            _hierarchy.Clear();
            CollectHierarchyTransforms(this.transform,_hierarchy);
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Each frame is preceded by its 32-bit frame index; -1 marks the end of the frames.
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                ReplayMultipleBoolData data = new ReplayMultipleBoolData(length);
                data.Read(reader);
                RecordData.Add(index, data);
            }
            //To make sure the last frame is equal to item at index last frame.
            RecordData.FinishTimeline(lastIndex);
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            length = reader.ReadInt16();
        }

        public override void Play(int index)
        {
            ReplayMultipleBoolData statusData = RecordData.Get(index);

            // Loops over the current hierarchy size, so the stored frame must have at least that
            // many flags.
            for (int i = 0; i < _hierarchy.Count; i++)
            {
                _hierarchy[i].SetActive(statusData.Status[i]);

            }
        }

        private void CollectHierarchyTransforms(Transform root, List<GameObject> hierarchy)
        {
            hierarchy.Add(root.gameObject);

            foreach (Transform child in root)
                CollectHierarchyTransforms(child, hierarchy);
        }
    }
}
