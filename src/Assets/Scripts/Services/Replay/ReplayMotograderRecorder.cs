/*
 * Records the world pose of a motograder's 28 moving parts whenever any of them moves, or on the
 * first frame. Init takes the parts from the MotograderPartsDescriptor in a fixed order that the
 * player repeats, since each frame stores transforms by index only. WriteDefaultData writes the
 * part count as a 16-bit header, and each DoRecord writes a fresh snapshot of all parts. Dispose
 * clears the list before handing off to the base class.
 */
using System;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.Graphics;
using TellaDor.UserInput;
using System.Collections.Generic;

namespace TellaDor.Services.Replay
{
    public class ReplayMotograderRecorder : ReplayBaseRecorder
    {

        public override RecorderID ID
        {
            get { return RecorderID.MOTOGRADER_TRANSFORMS; }
        }

        /// <summary>
        /// Order defines the stored layout; adding or moving an entry changes what each stored
        /// index means and has to be mirrored in the player.
        /// </summary>
        List<Transform> _motograderComponents = new List<Transform>();

        ReplayMultipleTransformData _data;

        /// <summary>
        /// Added only to objects that carry a MotograderPartsDescriptor, which Init depends on.
        /// </summary>
        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<MotograderPartsDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // Samples at rate 6 with a 500 KB reservation, as the frame holds 28 transforms.
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }

        protected override void WriteDefaultData()
        {

            // The header is the list count, 28 after Init; the player reads it back with ReadInt16
            // to size each frame.
            Writer.Write((short)_motograderComponents.Count);

        }


        /// <summary>
        /// Entry order matches the player's InitPlayer, for example FrontCabin at index 0 and
        /// RipperUpperCylinder.piston at index 27.
        /// </summary>
        protected override void Init()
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

            // Takes an initial snapshot so _data is set before recording starts.
            _data = new ReplayMultipleTransformData(_motograderComponents);
        }

        protected override void DoRecord()
        {
            // Rebuilt on every write, so each frame holds the parts' poses at that moment.
            _data = new ReplayMultipleTransformData(_motograderComponents);
            _data.Write(Writer);
        }
        protected override bool HasToRecord()
        {
            // One moved part is enough to write the whole set of 28; FirstFrame guarantees an
            // initial pose.
            return ReplayUtils.AnyHasMoved(_motograderComponents) || FirstFrame;
        }



        /// <summary>
        /// Null-checked so a repeated Dispose does not fail on an already cleared list.
        /// </summary>
        protected override void Dispose()
        {
            if (ObjectUtil.IsNotNull(_motograderComponents))
            {
                _motograderComponents.Clear();
                _motograderComponents = null;
            }
            base.Dispose();
        }
    }
}
