/*
 * Moves its object straight along its forward axis each frame at kmhSpeed. It adds up the distance
 * covered and destroys the object once crossingDistance is reached, when autoDestroy is set.
 * StopAnimation halts the movement and freezes the first Animator found in this object or its
 * children.
 */
using UnityEngine;

public class CrossingEntityMovement : MonoBehaviour
{
    public float kmhSpeed = 5f;
    public float crossingDistance = 10f;
    public bool autoDestroy = true;

    private float walked;

    public bool Stop { get; private set; }

    private void Update()
    {
        if (Stop)
        {
            return;
        }

        // Dividing by 3.6 turns km/h into units per second. The default 5 km/h is about 1.39 per
        // second, so the default 10 takes about 7.2 seconds.
        float step = kmhSpeed / 3.6f * Time.deltaTime;
        transform.position += transform.forward * step;
        walked += step;
        // With autoDestroy off, the object keeps moving indefinitely.
        if (autoDestroy && walked >= crossingDistance)
        {
            Destroy(gameObject);
        }
    }

    public void StopAnimation()
    {
        // Stop has no public setter, so once stopped the object does not resume moving.
        Stop = true;
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.speed = 0f;
        }
    }
}
