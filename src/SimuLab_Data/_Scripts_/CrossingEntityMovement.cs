using UnityEngine;

/// <summary>
/// A pedestrian or an animal that crosses the road: it walks ahead at its speed, its animation playing, until something
/// stops it (StopAnimation): then it stays where it is. Once it has crossed (crossingDistance metres), it goes, unless
/// it is not to destroy itself (autoDestroy).
/// </summary>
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

        float step = kmhSpeed / 3.6f * Time.deltaTime;
        transform.position += transform.forward * step;
        walked += step;
        if (autoDestroy && walked >= crossingDistance)
        {
            Destroy(gameObject);
        }
    }

    public void StopAnimation()
    {
        Stop = true;
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.speed = 0f;
        }
    }
}
