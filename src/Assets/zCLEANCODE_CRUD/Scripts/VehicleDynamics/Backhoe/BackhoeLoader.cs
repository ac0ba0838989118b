/*
 * Switches a vehicle between a front loader arm and a rear excavator arm, depending on which seat
 * is in use. CreateIfBackhoeLoader builds an instance only when the vehicle has both arms. The
 * constructor then finds the cargo manager, the two cargo anchors and the motion platform
 * connection, and leaves the back arm disabled. SetSeatPosition toggles the two arms and
 * reconfigures the cargo manager from the matching anchor's settings. It also empties the cargo
 * and sets the platform's pitch inversion.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
	public class BackhoeLoader : IBackhoeLoader
	{
		public enum SeatPositionType{front,back}

		private IWheelLoader frontArm;
		private IExcavator backArm;
		private CargoAnchorSwitcher frontCargoAnchor;
		private CargoAnchorSwitcher backCargoAnchor;
		private CargoManager cargoManager;
		private Vehicle vehicle;
		private BaseForcefeedbackHardwareConnection _platform;

		/// <summary>
		/// Returns null for a vehicle that lacks either arm, so callers can probe any vehicle with
		/// it.
		/// </summary>
		public static BackhoeLoader CreateIfBackhoeLoader (Vehicle v) {
			IWheelLoader frontArm = v.GetInteriorComponent<IWheelLoader> ();
			IExcavator backArm = v.GetInteriorComponent<IExcavator> ();

			if (frontArm != null && backArm != null) {
				return new BackhoeLoader (v, frontArm, backArm);
			} else {
				return null;
			}
		}

		private BackhoeLoader (Vehicle v, IWheelLoader frontArm, IExcavator backArm) {
			vehicle = v;
			this.frontArm = frontArm;
			this.backArm = backArm;
			cargoManager = v.GetComponentInChildren<CargoManager> ();
            FindCargoAndAnchors (v);
			backArm.Enabled = false;
            _platform = v.GetComponentInChildren<BaseForcefeedbackHardwareConnection>();
		}

		private void FindCargoAndAnchors(Vehicle v) {
            cargoManager = v.GetComponentInChildren<CargoManager>();
            CargoAnchorSwitcher[] anchors = v.GetComponentsInChildren<CargoAnchorSwitcher> ();
            // Sorting puts the furthest-forward anchor first; the vehicle needs at least two
            // anchors or the indexing below fails.
            Array.Sort (anchors, SortCargoAnchorSwitcher);
            frontCargoAnchor = anchors [0];
            backCargoAnchor = anchors [1];
        }

        /// <summary>
        /// Orders anchors by their z in the vehicle's local space, larger first; for example, z
        /// values 2.0 and -1.5 make the 2.0 anchor the front one. It never returns 0, so equal z
        /// values still get an order.
        /// </summary>
        private int SortCargoAnchorSwitcher(CargoAnchorSwitcher a, CargoAnchorSwitcher b) {
            float aDist = vehicle.transform.InverseTransformPoint (a.transform.position).z;
            float bDist = vehicle.transform.InverseTransformPoint (b.transform.position).z;
            if (aDist > bDist) {
                return -1;
            }
            return 1;
        }

        SeatPositionType seatPosition;
		public SeatPositionType SeatPosition { get { return seatPosition; } }

        public void SetSeatPosition(SeatPositionType position) {
			// Asking for the current seat again does nothing, so cargo is only emptied on an
			// actual change of seat.
			if (seatPosition != position) {
				switch (position) {
				case SeatPositionType.front:
					frontArm.ArmEnabled = true;
					backArm.Enabled = false;

					cargoManager.Reconfigure (frontCargoAnchor.settings);
					cargoManager.EmptySuddenly ();
                    _platform.InvertPitch = false;
					break;
				case SeatPositionType.back:
					frontArm.ArmEnabled = false;
					backArm.Enabled = true;

					cargoManager.Reconfigure (backCargoAnchor.settings);
					cargoManager.EmptySuddenly ();
                    _platform.InvertPitch = true;
					break;
				}
				seatPosition = position;
			}
		}

        private void SetFrontCargoAnchor() {
            SwitchCargoAnchor (frontCargoAnchor, backCargoAnchor);
        }

        private void SetBackCargoAnchor() {
            SwitchCargoAnchor (backCargoAnchor, frontCargoAnchor);
        }

        private void SwitchCargoAnchor(CargoAnchorSwitcher newAnchor, CargoAnchorSwitcher anchorToBeReleased) {
            anchorToBeReleased.Release (cargoManager);
            newAnchor.Anchor (cargoManager);
        }
    }
}
