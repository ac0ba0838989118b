using UnityEngine;

/// <summary>
/// A pedestrian or an animal that crosses the road: it walks ahead at its speed, its animation playing, until something
/// stops it (StopAnimation): then it stays where it is, or goes (its object destroyed) when it is to destroy itself.
/// </summary>
public class CrossingEntityMovement : MonoBehaviour
{
    public float kmhSpeed = 5f;
    public bool autoDestroy;

    public bool Stop { get; private set; }

    private void Update()
    {
        if (Stop)
        {
            return;
        }

        transform.position += transform.forward * (kmhSpeed / 3.6f * Time.deltaTime);
    }

    public void StopAnimation()
    {
        Stop = true;
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.speed = 0f;
        }
        if (autoDestroy)
        {
            Destroy(gameObject);
        }
    }
}
