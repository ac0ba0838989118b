using System; 
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
	/// <summary>
	/// HCOM_PI_DP_BrakeOilTempNeedle : Handles the brake oil temperature needle 
	/// </summary>
	///
	/// @ingroup g_hudComponent
	/// <para>
	/// ID: HCOM_PI_DP_BrakeOilTempNeedle
	/// Ingroup: Publics, PanelInfo, Components @n @n
	/// Inherit: GenericPanelHandlerPI
	/// @n @n
	/// <b> Descriptor </b> @n @n
	/// Name: HDES_PI_DP_BrakeOilTempNeedle @n @n
	/// <para>
	/// <b> Secuence Diagram </b> @n @n
	/// \image html HII_PI_DP_BrakeOilTemperatureNeedle.jpg "HCOM_PI_DP_BrakeOilTempNeedle.cs" width=100% @n @n
	/// </para>
	/// </para>
	/// 
	public class HCOM_PI_DP_BrakeOilTempNeedle : GenericPanelHandlerPI
	{

		HDES_PI_DP_BrakeOilTempNeedle _descriptor;

		protected NeedleHandler _needleHandler;

		/// <summary>
		/// Generation counter: every SimulatedRotation takes a new id, and older ones stop after
		/// their next step.
		/// </summary>
		private int _rotationId;

		///<summary>
		///Creates the needle handler and initializes the component.
		///<para>
		///<b>Parameters:</b><br/>
		///	screen <i>[Individual, HScreen]</i><br/>
		///	descriptor: component descriptor <i>[Individual, ComponentDesc]</i><br/>
		///</para> 
		///</summary>
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descriptor = descriptor as HDES_PI_DP_BrakeOilTempNeedle;
			_needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);
			base.InitializeComponent(screen, descriptor);
			Initialized = true;
		}

		///<summary>
		/// Resets the panel values and moves the needle to its initial position.
		///</summary>
		protected override void SetInitialValues()
		{
			base.SetInitialValues();
			SetInitialValue();
		}

		///<summary>
		/// Unity Update method.
		///</summary>
		protected override void Update()
		{
			if (!Initialized) return;
			// Initialized is set only at the end of InitializeComponent, so Update does nothing
			// before that.
			base.Update();
			CheckValues();
		}

		///<summary>
		///<para>
		///<b>Parameters:</b><br/>
		///	keyState:key state to pass (0, 1, 2) <i>[Individual, int]</i><br/>
		/// </para>
		///</summary>
		protected override void OnMachIgnitionKey(int keyState)
		{
			KeyState = keyState;
			// Key state 1 sends the needle to the current reading, and 0 returns it to zero. Any
			// other state leaves it where it is.
			if (KeyState == 1)
			{
				if (_descriptor.brakeOilTempNeedle.Pivot)
				{
					SetBrakeOilTemperatureNeedle(NeedleValueFor(TelemetryId.BrakeOilTempNorm));
				}
			} else if (KeyState == 0)
			{
				SetInitialValues();
			}
		}

		///<summary>
		///<para>
		///<b>Parameters:</b><br/>
		///	isEngineRunning: whether the engine is running or not <i>[Individual, bool]</i><br/>
		/// </para>
		///</summary>
		protected override void OnMachEngineRunning(bool isEngineRunning)
		{
			IsEngineRunning = isEngineRunning;
			if (IsEngineRunning)
			{
				// A missing Key1On reading gives 0, which sends the needle back to zero.
				OnMachIgnitionKey(this.GetValue<int>(TelemetryId.Key1On, 0));
			}
		}

		private void CheckValues()
		{
			if (_descriptor.brakeOilTempNeedle.Pivot &&
			    _telemetryService.TryGetValue(TelemetryId.BrakeOilTempNorm, out float value))
			{
				OnBrakeOilTemperature(value);
			}
		}


		///<summary>
		/// Sets the brake oil temperature needle.
		///<para>
		///<b>Parameters:</b><br/>
		///	value: value to set <i>[Individual, float]</i><br/>
		/// </para>
		///</summary>
		private void OnBrakeOilTemperature(float value)
		{
			if (ObjectUtil.IsNull(_descriptor.brakeOilTempNeedle.Pivot))
			{
				return;
			}

			// Live readings move the needle only while the engine runs and the key is in state 1.
			if (IsEngineRunning && KeyState == 1)
			{
				SetBrakeOilTemperatureNeedle(value);
			}
		}

		///<summary>
		/// Sets the brake oil temperature needle.
		///<para>
		///<b>Parameters:</b><br/>
		///	value: value to set <i>[Individual, float]</i><br/>
		/// </para>
		///</summary>
		internal void SetBrakeOilTemperatureNeedle(float value)
		{
			// Each call starts a new rotation that supersedes the one still running.
			coroutineService.StartCoroutine(this,
				SimulatedRotation(_descriptor.brakeOilTempNeedle, () => value));
		}
		
		///<summary>
		/// Moves the needle back to zero.
		///</summary>
		internal void SetInitialValue()
		{
			coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.brakeOilTempNeedle, () => 0));
		}

		///<summary>
		///<para>
		///<b>Parameters:</b><br/>
		///	<i>needle</i><br/>
		///	value: value to set <i>[Individual, float]</i><br/>
		/// </para>
		///</summary>
		IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
		{
			var rotationId = ++_rotationId;
			var currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
			var destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

			// Stops once within 0.1 of the target.
			while (Math.Abs(destinationValue - currentValue) > 0.1f)
			{
				// The target is recomputed each frame, so a changing value source is followed
				// while moving.
				destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));
				yield return CoroutineUtils.WaitForTheNextFrame();
				// Mathf.Lerp clamps its factor to 0..1. For example, with NeedleVelocity 5 at 60
				// fps the factor is about 0.083, so each frame covers roughly 8% of the remaining
				// gap.
				currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));
				_needleHandler.SetRotation(needle.Pivot, currentValue);
				// The check comes after SetRotation, so a superseded rotation still applies one
				// last step.
				if (rotationId != _rotationId) yield break;
			}
		}
	}
}
