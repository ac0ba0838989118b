/*
 * Links a truck to a trailer. Awake fills each unassigned field with the first matching object
 * found in the scene, and Start, which runs after Awake, calls SetVehicleBehind.
 */
using UnityEngine;
using VehicleDynamics;

public class TruckTrailerSolver : MonoBehaviour
{
    public MotorVehicle truck;
    public Trailer trailer;


    private void Awake()
    {
        if (truck == null)
            truck = FindObjectOfType<MotorVehicle>();

        if (trailer == null)
            trailer = FindObjectOfType<Trailer>();
    }

    void Start()
    {
        truck.SetVehicleBehind(trailer);
    }
}
