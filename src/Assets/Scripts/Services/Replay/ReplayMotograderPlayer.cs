/*
 * Replays the recorded pose of a motograder's 28 moving parts, taken from a
 * MotograderPartsDescriptor. InitPlayer lists the parts in exactly the order the recorder uses,
 * because each frame stores transforms by index only. LoadData first reads the 16-bit part count
 * written by the recorder's header, then reads frames, each prefixed by its 32-bit frame index,
 * until an index of -1 appears, and finally closes the timeline at lastIndex. Play copies the
 * position and Euler angles of every stored part onto the matching scene transform.
 */
using TellaDor.ExamModes;
using TellaDor.Services.Replay.DataTypes;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayMotograderPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        /// <summary>
        /// Index i here must name the same part as index i in the recorder's list, or poses land on
        /// the wrong parts.
        /// </summary>
        private List<Transform> _motograderComponents = new List<Transform>();
        /// <summary>
        /// Part count read from the recording header; Play loops over it rather than over the
        /// list's size.
        /// </summary>
        private int _length;

        /// <summary>
        /// Adds 28 transforms; each cylinder supplies three entries, for example LeftLiftCylinder
        /// adds axis, piston and link at indexes 12, 13 and 14.
        /// </summary>
        public override void InitPlayer()
        {
            MotograderPartsDescriptor t = GetComponent<MotograderPartsDescriptor>();

            _motograderComponents.Add(t.FrontCabin);
            _motograderComponents.Add(t.FrontChassisWheels);
            _motograderComponents.Add(t.FrontWheelL);
            _motograderComponents.Add(t.FrontWheelR);
            _motograderComponents.Add(t.BackWheelsStructureLeft);
            _motograderComponents.Add(t.BackWheelsStructureRight);
            _motograderComponents.Add(t.BucketCenterCylinderBase);
            _motograderComponents.Add(t.BucketCenterCylinderTop);
            _motograderComponents.Add(t.CircleRotationBackPivot);
            _motograderComponents.Add(t.CircleRotationFrontPivot);
            _motograderComponents.Add(t.MoldboardTipPositionPivot);
            _motograderComponents.Add(t.MoldboardTipRotationPivot);
            _motograderComponents.Add(t.LeftLiftCylinder.axis);
            _motograderComponents.Add(t.LeftLiftCylinder.piston);
            _motograderComponents.Add(t.LeftLiftCylinder.link);
            _motograderComponents.Add(t.RightLiftCylinder.axis);
            _motograderComponents.Add(t.RightLiftCylinder.piston);
            _motograderComponents.Add(t.RightLiftCylinder.link);
            _motograderComponents.Add(t.DrawbarShiftCylinder.axis);
            _motograderComponents.Add(t.DrawbarShiftCylinder.piston);
            _motograderComponents.Add(t.DrawbarShiftCylinder.link);
            _motograderComponents.Add(t.RipperLiftPivot);
            _motograderComponents.Add(t.RipperTiltPivot);
            _motograderComponents.Add(t.RipperBottomLiftLink);
            _motograderComponents.Add(t.RipperBottomLiftPivot);
            _motograderComponents.Add(t.RipperUpperCylinder.axis);
            _motograderComponents.Add(t.RipperUpperCylinder.link);
            _motograderComponents.Add(t.RipperUpperCylinder.piston);
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData rd = RecordData.Get(index);

            // With a recorded header of 28, this covers indexes 0 to 27, matching every entry
            // added in InitPlayer.
            for (int i = 0; i < _length; i++)
            {
                // World position and world Euler angles are set, not local values, so parent
                // motion does not change the result.
                _motograderComponents[i].position = rd.Transforms[i].Position;
                _motograderComponents[i].eulerAngles = rd.Transforms[i].Rotation;
            }
        }

        /// <summary>
        /// Reads the 16-bit count that the recorder's WriteDefaultData stores before any frame.
        /// </summary>
        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();

        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);

            // Each frame starts with its 32-bit frame index, and -1 ends the sequence; each frame
            // is sized with _length so Read can fill every transform.
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                ReplayMultipleTransformData data = new ReplayMultipleTransformData(_length);
                data.Read(reader);
                RecordData.Add(index, data);
            }
            //To make sure the last frame is equal to item at index last frame.
            RecordData.FinishTimeline(lastIndex);
        }

        /// <summary>
        /// Sets the list to null, so Play must not run after destruction.
        /// </summary>
        protected override void DoDestroy()
        {
            _motograderComponents.Clear();
            _motograderComponents = null;
        }
    }


}
