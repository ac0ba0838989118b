/*
 * Every frame, pushes the keystate set in the inspector into the vehicle's ignition controller,
 * which Start gets from the Vehicle that Awake found.
 */
using UnityEngine;
using VehicleDynamics;

public class KeyInputTest : MonoBehaviour
{
    IIgnitionController ignitionController;
	public IgnitionState keystate;
    
    Vehicle vehicle;

	void Awake()
    {
        vehicle = GetComponent<Vehicle>();
    }
    
	void Start ()
    {
        ignitionController = vehicle.GetInteriorComponent<IIgnitionController>();
	}
	
	void Update ()
    {
        ignitionController.SetKeyStatus(keystate);
	}
}
