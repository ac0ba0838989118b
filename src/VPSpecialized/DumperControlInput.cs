using System;
using UnityEngine;


namespace VehiclePhysics.Specialized
{
public class DumperControlInput : VehicleBehaviour
{
	//
	// This example controls directly the DumperControl component with
	// keyboard input, alternating between them and moving according to a rate.
	//

	[Range(0.01f, 2.0f)]
	public float movementRate = 1.0f;

	[Space(5)]
	public KeyCode dumperUp = KeyCode.Home;
	public KeyCode dumperDown = KeyCode.End;

	private DumperControl m_dumper;
	private int m_direction;


	public override int GetUpdateOrder() { return -1; }


	public override void OnEnableVehicle()
	{
		m_dumper = GetComponentInParent<DumperControl>();
		if (m_dumper == null)
		{
			Debug.LogWarning("DumperControl component not found. DumperControlInput disabled.");
			enabled = false;
			return;
		}

		m_direction = 0;
	}


	public override void OnDisableVehicle()
	{
		if (m_dumper != null)
			m_dumper.input = 0.0f;
	}


	public override void UpdateVehicle()
	{
		// Check for direction change in the position limits

		bool dumpIsUp = (m_dumper.position < 0.001f);
		bool dumpIsDown = (m_dumper.position > 0.999f);

		// && binds tighter than ||, so motion stops only at the limit it is heading toward.
		if (m_direction < 0 && dumpIsUp || m_direction > 0 && dumpIsDown)
			m_direction = 0;

		// Read input and adjust movement

		if (Input.GetKeyDown(dumperUp))
		{
			if (m_direction == 0)   // none
				m_direction = 1;
			else
				m_direction = 0;	// stop if moving
		}

		if (Input.GetKeyDown(dumperDown))
		{
			if (m_direction == 0)   // none
				m_direction = -1;
			else
				m_direction = 0;	// stop if moving
		}

		// DumperControl multiplies this by its own rate, so movementRate scales it further.
		m_dumper.input = m_direction * movementRate;
	}
}

}
