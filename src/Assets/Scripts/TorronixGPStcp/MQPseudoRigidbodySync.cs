/*
 * Does one-time setup that freezes the rotation of every child rigidbody on objects carrying an
 * excavator, dumper or wheel loader control. Afterwards the component removes itself whether or
 * not it applied the freeze.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

public class MQPseudoRigidbodySync :MonoBehaviour {

	public void Init()
	{

		if (ObjectUtil.IsNull(GetComponent<ExcavatorControl>()) &&
			ObjectUtil.IsNull(GetComponent<DumperControl>()) &&
			ObjectUtil.IsNull(GetComponent<WheelLoaderControl>()))
		{
			Finish();
			return;
		}

		SwitchOff();
	}

	void SwitchOff()
	{
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();

		foreach (Rigidbody r in rigidbodies)
		{
			r.freezeRotation = true;
			r.constraints = RigidbodyConstraints.FreezeRotation;
		}

		Finish();
	}

	void Finish()
	{
		Destroy(this);
	}
}
