using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
	/// <summary>
	/// Implementation of the IGearbox for dumper VPP
	/// </summary>
	public class DumperVPPGearboxComponent : BaseVehicleComponent, IGearbox
	{
		private const int InputChannel = 0;
		private const int VehicleChannel = 1;
		private const int AutomaticModeInput = 6;
		private const int GearData = 12;
		private const int AutomaticGearData = 13;

		/// <summary>
		/// Gears stepped through by ShiftSecuencialGear. currentPreselectedGearIndex indexes this
		/// array, and up/down shifts keep it within 0 to Length-1. A serialized index must also
		/// stay within that range.
		/// </summary>
		[SerializeField] private VehiclePhysics.Gearbox.AutomaticGear[] preselectedGears = new VehiclePhysics.Gearbox.AutomaticGear[]{
			VehiclePhysics.Gearbox.AutomaticGear.D3,
			VehiclePhysics.Gearbox.AutomaticGear.D4,
			VehiclePhysics.Gearbox.AutomaticGear.D5,
			VehiclePhysics.Gearbox.AutomaticGear.D6,
			VehiclePhysics.Gearbox.AutomaticGear.D7
			};
		[SerializeField] private int m_forwardGearCount = 1;
		[SerializeField] private int m_reverseGearCount = -1;
		[SerializeField] private int currentGear;
		[SerializeField] private int currentPreselectedGearIndex;

		/// <summary>
		/// Current preselected gear.
		/// </summary>
		public int PreselectedGear { get { return (currentPreselectedGearIndex + 3); } }

		/// <summary>
		/// Flag to determine if the throttle is needed when shifting up automatically
		/// the transmission.
		/// </summary>
		/// <remarks>
		/// Set this to true if you want the transmission to go up only when the player pushes
		/// the throttle.
		/// </remarks>
		public bool AutomaticGearUpRequiresThrottle { get; set; }

		/// <summary>
		/// Number of forward gears in the transmission.
		/// </summary>
		public int ForwardGearCount { get; }

		/// <summary>
		/// Number of reverse gears in the transmission.
		/// </summary>
		public int ReverseGearCount { get; }

		/// <summary>
		/// Manually select a gear.
		/// </summary>
		/// <returns><c>true</c>, if the gear was valid and got requested successfully, <c>false</c> otherwise</returns>
		/// <param name="gear">Gear to shift to.</param>
		public bool SetManualGear(int gear) { return (false); }

		/// <summary>
		/// Changes gear in manual or semi-automatic mode. You can use this to make
		/// thumb-operated gearboxes.
		/// </summary>
		/// <param name="shift">Direction of the shifting lever</param>
		public void ShiftManualGear(int shift) { }

		/// <summary>
		/// Is the gearbox currently shifting?.
		/// </summary>
		/// <remarks>For automatic transmissions, this property does not return true
		/// during gear preselection, only when the gear is getting engaged in the
		/// clutch.</remarks>
		/// <returns><c>true</c> if is shifting; otherwise, <c>false</c>.</returns>
		public bool IsShifting() { return (false); }


		/// <summary>
		/// Changes automatic gear mode up or down one gear
		/// </summary>
		/// <param name="shift">Direction of the shifting</param>
		public void ShiftAutomaticMode(int shift) { }

		public bool IsTemporalMode { get; }

		/// <summary>
		/// This sets the hand brake parking mode (if the mode is manual)
		/// </summary>
		/// <param name="mode">Indicate the state (0 or 1)</param>
		public void SetHandBrakeParking(int mode) { }

		public void SetAutoManualButton() { }

		/// <summary>
		/// extra output for xEngine
		/// </summary>
		public float XEGear { get { return 0; } }

		private VehicleBase _vehicleBase;

		private IDumperBrakes _dumperBrakes;
		private DumperVPPComponent _dumperVPPComponent;

		private int selectedMode;

		public override void InjectDependencies(IContainer container)
		{
			_vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
			_dumperBrakes = container.GetVehicleComponent<IDumperBrakes>();
			_dumperVPPComponent = container.GetVehicleComponent<DumperVPPComponent>();
		}

		public override void InitWithDependencies()
		{
			SetAutomaticMode(1);
		}

		public override void OnUpdate()
		{
			SetCurrentAutomaticMode();
		}

		public bool IsManual()
		{
			return (false);
		}

		public bool IsAutomatic()
		{
			return (true);
		}

		public int Gear()
		{
			return GetData(VehicleChannel, GearData);
		}

		public GearboxType Type ()
		{
			return (GearboxType.Automatic);
		}

		public GearboxAutomaticGear GetAutomaticMode()
		{
			var mode = (Gearbox.AutomaticGear)GetData(VehicleChannel, AutomaticGearData);
            // While the vehicle reports a preselected gear, callers see plain D instead of the
            // specific drive gear.
            mode= (IsCurrentAutomaticGear() ? Gearbox.AutomaticGear.D : mode);
            return GearboxEnumUtils.ToAutomaticGear(mode);
		}

		public void SetAutomaticMode(int mode)
		{
			if (IsBlocked)
			{
				return;
			}
			// The brake check uses the requested mode, before mode 4 is replaced, so mode 4
			// releases the parking brake.
			var parkingBrakeState = mode == 1;
			_dumperBrakes.SetParkingBrake(parkingBrakeState);

			//this is for preselected gears, that are temporal to indicate a preselected gear at dashboard.
			//the real drive gear is nos selectedMode (D7 or D6)
			if (mode == 4) mode=(int)preselectedGears[currentPreselectedGearIndex];

			selectedMode = mode;
		}

		/// <summary>
		/// Whenever the wxternal dump is moving up (or stopped), the
		/// Automatic gear is set into D1 to simulate the engine
		/// gear reduction applied when this happens.
		/// </summary>
		private void SetCurrentAutomaticMode()
		{
			// While the dump is raised, 2 is sent as 1, and 6 or any preselected value is sent as
			// 5. While it is lowered, a preselected mode is refreshed from the current index, so
			// shifts made while raised take effect on lowering.
			var gear = 0;
			if (IsDumpUp())
			{
				if (selectedMode == 2)
				{
					gear = 1;
				}
				else if ((selectedMode == 6) || (IsPreselectedGear(selectedMode)))
				{
					gear = 5;
				}
				else
				{
					gear = selectedMode;
				}
			}
			else
			{
				//preselected gear 
				if(IsPreselectedGear(selectedMode)) selectedMode=(int)preselectedGears[currentPreselectedGearIndex];

				gear = selectedMode;
			}
			SetData(InputChannel, AutomaticModeInput, gear);
		}

		/// <summary>
		/// Is the gearbox temporarily blocked by some unusual circumstance?
		/// </summary>
		/// <remarks>
		/// Certain vehicles can lock the gearboxes without player intervention when
		/// there may be risk of damages. All the functions that control the gearbox gears,
		/// preselection and related, must be disabled while the gearbox is blocked.
		/// </remarks>
		/// <returns><c>true</c>, if vehicle is blocked, <c>false</c> otherwise.</returns>
		public bool IsBlocked { get { return isBlocked; } }

		/// <summary>
		/// Average gear (zero if the gear is neutral or the vehicle is in reverse, one if the gear is one, two if the gear is two, and so on...).
		/// </summary>
		public float AVGGear { get { return 0; } }

		/// <summary>
		/// Percentage of time the vehicle is in reverse gear.
		/// </summary>
		public float RGearTimePerc { get { return 0; } }

		private bool isBlocked;

		/// <summary>
		/// Sets the gearbox temporarily blocked. See IsBlocked property.
		/// </summary>
		public void SetBlocked(bool isBlocked)
		{
			this.isBlocked = isBlocked;
		}

		public void ShiftSecuencialGear(int shift)
		{
			// Only 1 and -1 shift. Any other value is ignored.
			if (shift == 1) DesiredGearUp();
			else if (shift == -1) DesiredGearDown();
		}

		private void DesiredGearUp()
		{
			if (currentPreselectedGearIndex < (preselectedGears.Length - 1))
			{
				currentPreselectedGearIndex++;
				// The new gear is applied at once only while a preselected gear is engaged.
				// Otherwise only the index changes, and it is used the next time mode 4 is
				// selected.
				if (IsCurrentAutomaticGear()) SetAutomaticMode((int)preselectedGears[currentPreselectedGearIndex]);
			}
		}

		private void DesiredGearDown()
		{
			if (currentPreselectedGearIndex > 0)
			{
				currentPreselectedGearIndex--;
				if (IsCurrentAutomaticGear()) SetAutomaticMode((int)preselectedGears[currentPreselectedGearIndex]);
			}
		}

		private bool IsCurrentAutomaticGear()
		{
			int mode = GetData(VehicleChannel, AutomaticGearData);
			return(IsPreselectedGear(mode));
		}

		private bool IsPreselectedGear(int gear)
		{
			// Any value from 7 to 11 counts as preselected, whatever preselectedGears contains.
			return(gear==7 || gear==8 || gear==9 || gear==10 || gear==11);
		}

        private bool IsDumpUp()
        {
            return _dumperVPPComponent.DumpPosition > 0.05f;
        }

        #region vehicle-data related methods.

        private int GetData(int channel, int id)
		{
			return _vehicleBase.data.Get(channel, id);
		}

		private void SetData(int channel, int id, int value)
		{
			_vehicleBase.data.Set(channel, id, value);
		}

        #endregion
    }
}
