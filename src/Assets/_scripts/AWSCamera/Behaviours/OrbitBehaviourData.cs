/*
 * Camera behaviour data for orbiting a target: starting distance, horizontal, vertical and
 * distance speeds, vertical and distance limits, and damping for orbit and distance.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class OrbitBehaviourData : AbstractCameraBehaviourData
	{
	    public float Distance = 10.0f;
	    public float xSpeed = 5.0f;
	    public float ySpeed = 2.5f;
	    public float distSpeed = 10.0f;

	    public float yMinLimit = -20f;
	    public float yMaxLimit = 80f;
	    public float distMinLimit = 5.0f;
	    public float distMaxLimit = 50.0f;

	    public float orbitDamping = 4.0f;
	    public float distDamping = 4.0f;


        public OrbitBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.ORBITAL;
        }
    }
}
