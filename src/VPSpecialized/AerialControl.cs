/*
 * Drives an aerial ladder truck. Each fixed step it reads the aerial slots of the vehicle's input
 * channel and turns them into inputs for rotary and linear actuators. It then hands the cached
 * actuator array to Actuator.FixedUpdate. Integer values are read as fixed point in
 * ten-thousandths and clamped to -1..1, and switch values count as on when they are nonzero.
 * Travel, rate and response settings are copied from this component's fields before the actuators
 * are enabled and again on every fixed step, so inspector edits take effect while running.
 */
using UnityEngine;
using EdyCommonTools;


namespace VehiclePhysics.Specialized
{
public class AerialControl : VehicleBehaviour
{
	/// <summary>
	/// Slot indices of the aerial inputs, counted from InputOffset. Max is the slot count and sizes
	/// the bus entry. The stabilizer indices may be in any order as long as reader and writer use
	/// these names.
	/// </summary>
	public struct AerialInput
	{
		public const int Swing = 0;		// { -1 ... 1 }
		public const int Elevation = 1; // { -1 ... 1 }
		public const int Ladder = 2;	// { -1 ... 1 }
		public const int Basket = 3;	// { -1 ... 1 }
		public const int BasketAutoLevel = 4; // { false, true }
		public const int StabilizerFR = 6;
		public const int StabilizerFL = 5;
		public const int StabilizerRL = 7;
		public const int StabilizerRR = 8; 	// { false, true }
		public const int StabilizerExtension = 9;	// { -1 ... 1 }
		public const int StabilizerPiston = 10; 		// { -1 ... 1 }
		public const int Max = 11;
	}

	/// <summary>
	/// Chooses whether a stabilizer extension is set to the left or the right axis.
	/// </summary>
	private enum Side
	{
		Left,
		Right
	};

	// Aerial inputs are stored after the standard input entries
	private const int InputOffset = 10;

	[Header("Aerial")]
	public Actuator.Rotary aerialSwing = null;
	public Actuator.Rotary aerialElevation = null;
	[Space(5)]
	public Actuator.Rotary aerialBasket = null;
	public float basketDeployedAngle = 90.0f;
	public float basketStowedAngle = 0.0f;


	[Header("Ladder")]
	public float ladderExtensionTravel = 5.0f;
	public float ladderExtensionRate = 0.3f;
	public float ladderInputSensitivity = 2.0f;
	public float ladderInputGravity = 2.0f;

	[Space(5)]
	public Actuator.Linear ladder2 = null;
	public Actuator.Linear ladder3 = null;
	public Actuator.Linear ladder4 = null;

	[Header("Stabilizers")]
	public float stabilizerExtensionTravel = 0.9f;
	public float stabilizerExtensionRate = 0.1f;
	public float stabilizerPistonTravel = 0.6f;
	public float stabilizerPistonRate = 0.1f;
	public float stabilizerInputSensitivity = 10.0f;
	public float stabilizerInputGravity = 10.0f;

	[Space(5)]
	public Actuator.Linear stabilizerExtensionFL = null;
	public Actuator.Linear stabilizerExtensionFR = null;
	public Actuator.Linear stabilizerExtensionRL = null;
	public Actuator.Linear stabilizerExtensionRR = null;
	public Actuator.Linear stabilizerPistonFL = null;
	public Actuator.Linear stabilizerPistonFR = null;
	public Actuator.Linear stabilizerPistonRL = null;
	public Actuator.Linear stabilizerPistonRR = null;

	[Header("Advanced")]
	public bool forceMinimumPhysicsRate = false;
	public float minimumPhysicsRate = 50.0f;

	public bool showDebugLabels = false;


	private ActuatorBase[] m_allActuators;

	/// <summary>
	/// Finds and caches the actuators if this is read before OnEnableVehicle has filled the cache.
	/// </summary>
	public ActuatorBase[] allActuators
	{
		get
		{
			if (m_allActuators == null)
				m_allActuators = Actuator.FindActuators(this);

			return m_allActuators;
		}
	}


	public override void OnEnableVehicle()
	{
		// Initialize Data Bus entries
		vehicle.data.bus[0] = new int[InputOffset + AerialInput.Max];

		// Force a minimum simulation rate
		if (forceMinimumPhysicsRate)
		{
			// Example: a minimum rate of 50 gives 0.02 s. A fixed step of 0.025 s is lowered to
			// 0.02, and a smaller one is left alone. Time.fixedDeltaTime is global, so this
			// changes physics timing for the whole scene.
			float maxDeltaTime = 1.0f / minimumPhysicsRate;
			if (Time.fixedDeltaTime > maxDeltaTime)
				Time.fixedDeltaTime = maxDeltaTime;
		}

		// Settings are written before Actuator.OnEnable receives the actuators.
		UpdateActuatorsSettings();

		// Cached array because GetComponents() creates garbage
		m_allActuators = Actuator.FindActuators(this);
		Actuator.OnEnable(m_allActuators);
	}


	void Start()
	{
		// Uses the array cached in OnEnableVehicle, not the allActuators property.
		Actuator.Start(m_allActuators);
	}


	public override void FixedUpdateVehicle()
	{
		int[] input = vehicle.data.Get(Channel.Input);

		// real-time input values
		float swingInput = Mathf.Clamp(input[InputOffset + AerialInput.Swing] / 10000.0f, -1.0f, 1.0f);
		// Example: a stored 5000 reads as 0.5, while 25000 would read as 2.5 and is clamped to 1.
		float elevationInput = Mathf.Clamp(input[InputOffset + AerialInput.Elevation] / 10000.0f, -1.0f, 1.0f);
		float ladderInput = Mathf.Clamp(input[InputOffset + AerialInput.Ladder] / 10000.0f, -1.0f, 1.0f);
		bool basketDeploy = input[InputOffset + AerialInput.Basket] != 0;
		bool basketAutolevel = input[InputOffset + AerialInput.BasketAutoLevel] != 0;
		bool stabilizerFLInput = input[InputOffset + AerialInput.StabilizerFL] != 0;
		bool stabilizerFRInput = input[InputOffset + AerialInput.StabilizerFR] != 0;
		bool stabilizerRLInput = input[InputOffset + AerialInput.StabilizerRL] != 0;
		bool stabilizerRRInput = input[InputOffset + AerialInput.StabilizerRR] != 0;
		float stExtensionInput = Mathf.Clamp(input[InputOffset + AerialInput.StabilizerExtension] / 10000.0f, -1.0f, 1.0f);
		float stPistonInputInput = Mathf.Clamp(input[InputOffset + AerialInput.StabilizerPiston] / 10000.0f, -1.0f, 1.0f);

		// aerial
		aerialSwing.input = swingInput;
		aerialElevation.input = elevationInput;

		// ladder
		ladder2.input = ladderInput;
		ladder3.input = ladderInput;
		ladder4.input = ladderInput;

		// stabilizer
		UpdateStabilizerInput(stabilizerFLInput, stExtensionInput, stPistonInputInput, stabilizerExtensionFL, stabilizerPistonFL);
		UpdateStabilizerInput(stabilizerFRInput, stExtensionInput, stPistonInputInput, stabilizerExtensionFR, stabilizerPistonFR);
		UpdateStabilizerInput(stabilizerRLInput, stExtensionInput, stPistonInputInput, stabilizerExtensionRL, stabilizerPistonRL);
		UpdateStabilizerInput(stabilizerRRInput, stExtensionInput, stPistonInputInput, stabilizerExtensionRR, stabilizerPistonRR);

		// basket
		float normalBasketAngle = basketDeploy ? basketDeployedAngle + aerialElevation.angle : basketStowedAngle;
		// Auto-level applies only while the basket is deployed and the swing actuator has a joint.
		// In that case the swing joint's x euler angle, wrapped by MathUtility.ClampAngle, is
		// taken off the target. Example: deployed angle 90 plus elevation 30 gives a target of 120
		// before this step.
		if (basketDeploy && basketAutolevel && aerialSwing.joint != null)
		{
			normalBasketAngle -= MathUtility.ClampAngle(aerialSwing.joint.transform.eulerAngles.x);
		}

		// The gap between the target and the current basket angle is the input, saturating at one
		// unit. A target of 120 with an angle of 117 gives 1, and an angle of 119.5 gives 0.5.
		aerialBasket.input = Mathf.Clamp(normalBasketAngle - aerialBasket.angle, -1.0f, 1.0f);

		// Apply the current settings to the actuators
		UpdateActuatorsSettings();

		// Update all the actuators
		Actuator.FixedUpdate(m_allActuators);
	}



	/// <summary>
	/// The three ladder sections get identical travel, rate and response, and they also receive the
	/// same input, so they move together.
	/// </summary>
	void UpdateActuatorsSettings()
	{
		UpdateLadderExtension(ladder2);
		UpdateLadderExtension(ladder3);
		UpdateLadderExtension(ladder4);

		UpdateStabilizerExtension(stabilizerExtensionFL, Side.Left);
		UpdateStabilizerExtension(stabilizerExtensionFR, Side.Right);
		UpdateStabilizerExtension(stabilizerExtensionRL, Side.Left);
		UpdateStabilizerExtension(stabilizerExtensionRR, Side.Right);

		UpdateStabilizerPiston(stabilizerPistonFL);
		UpdateStabilizerPiston(stabilizerPistonFR);
		UpdateStabilizerPiston(stabilizerPistonRL);
		UpdateStabilizerPiston(stabilizerPistonRR);
	}


	/// <summary>
	/// A corner whose switch is off gets zero input on both its extension and its piston.
	/// Switched-on corners all receive the same shared extension and piston values.
	/// </summary>
	void UpdateStabilizerInput(bool motionEnabled, float extensionInput, float pistonInput, Actuator.Linear extension, Actuator.Linear piston)
	{
		if (motionEnabled)
		{
			extension.input = extensionInput;
			piston.input = pistonInput;
		}
		else
		{
			extension.input = 0.0f;
			piston.input = 0.0f;
		}
	}


	void UpdateStabilizerExtension(Actuator.Linear actuator, Side side)
	{
		actuator.maxPosition = stabilizerExtensionTravel;
		actuator.rate = stabilizerExtensionRate;
		actuator.inputSensitivity = stabilizerInputSensitivity;
		actuator.inputGravity = stabilizerInputGravity;

		// Left corners use the left axis and right corners the right axis, so one shared input
		// drives both sides along mirrored directions.
		actuator.direction = (side == Side.Left) ? MathUtility.Axis.Left : MathUtility.Axis.Right;
	}


	void UpdateStabilizerPiston(Actuator.Linear actuator)
	{
		actuator.maxPosition = stabilizerPistonTravel;
		actuator.rate = stabilizerPistonRate;
		actuator.inputSensitivity = stabilizerInputSensitivity;
		actuator.inputGravity = stabilizerInputGravity;

		// Pistons always use the down axis, with their own travel and rate but the same
		// sensitivity and gravity as the extensions.
		actuator.direction = MathUtility.Axis.Down;
	}


	void UpdateLadderExtension(Actuator.Linear actuator)
	{
		actuator.maxPosition = ladderExtensionTravel;
		actuator.rate = ladderExtensionRate;
		actuator.inputSensitivity = ladderInputSensitivity;
		actuator.inputGravity = ladderInputGravity;

		actuator.direction = MathUtility.Axis.Forward;
	}

	void OnDrawGizmos()
	{

	}
}

}
