/*
 * Spins a mixer object about its local z axis while the mixer is on and lets it coast to a stop
 * once it is switched off. While on, Update rotates it at rotationSpeed degrees per second. Once
 * off, StopMixer lowers the speed by deceleration per second until it reaches zero, then marks the
 * mixer as stopped.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics;

public class MixerController : MonoBehaviour, IVehiclePhysicsReliant, IMixer, IComponent
{
    public float rotationSpeed = 100;
    public float deceleration = 10f;
    [SerializeField] private bool _mixerOn;
    private MixerDescriptor _mixerDescriptor;
    private float actualRotation;
    private bool stopped = true;
    private bool wasOn = false;
    public bool MixerOn { get { return _mixerOn; } }
    public MixerDescriptor mixerDescriptor { get { return _mixerDescriptor; } }

    public void SetMixerOn(bool state)
    {
        // Every call, whether turning on or off, resets the coasting speed to full, so switching
        // off always starts the slowdown from rotationSpeed.
        actualRotation = rotationSpeed;
        _mixerOn = state;
        stopped = false;
    }

    public void RotateMixer()
    {
        if (mixerDescriptor != null)
            _mixerDescriptor.mixerObj.transform.Rotate(0.0f, 0.0f, rotationSpeed * Time.deltaTime);
        wasOn = true;
    }

    public void StopMixer()
    {
        // With the defaults, coasting from 100 down to 0 at 10 per second takes about ten seconds.
        // The frame after it reaches 0 clears both flags.
        if (actualRotation > 0)
        {
            actualRotation -= deceleration * Time.deltaTime;
            if (actualRotation < 0)
                actualRotation = 0;
            if (mixerDescriptor != null)
                _mixerDescriptor.mixerObj.transform.Rotate(0.0f, 0.0f, actualRotation * Time.deltaTime);
        }
        else
        {
            stopped = true;
            wasOn = false;
        }
    }

    public void SetVehiclePhysics(VehicleBase vehiclebase)
    {
        _mixerDescriptor = vehiclebase.GetComponentInChildren<MixerDescriptor>();
        actualRotation = rotationSpeed;
    }

    private void Update()
    {
        if (_mixerOn)
            RotateMixer();
        else
            if (!stopped && wasOn)
            StopMixer();
    }
}
